/*
 * One ship slot on the board. Init reads a ShipContext, shows the panel whose number equals
 * context.Status (1 to 4), colours its background and level text, and picks the ship icon from
 * ShipViewId. While the status is 1, FixedUpdate keeps the timer bar, time-left text and
 * free-finish marker in step with the context; OnClick hands clicks to the context.
 */
using UnityEngine;

    public class ShipsItemViewBinding : MonoBehaviour
    {

         /// <summary>
         /// Null until Init; FixedUpdate and OnClick check it.
         /// </summary>
         private ShipContext _context;

         #region status1
         public GameObject Status1;

         public GameObject Status1_Timer;
         public UISlider Status1_Timer_val;
         public UILabel Status1_Timer_statusTxt1TimeLeftStr;

        public UILabel Status1_Lvl;
        public UILabel Status1_Llb_Free;
        
        public GameObject Status1_Flight;
        public UISprite Status1_Bg;
        public UISprite Status1_Timer_Bar;


         #endregion

         #region Status2

         public GameObject Status2;
         public GameObject Status2_Normal;


         public GameObject Status2_Time_ves;
         public GameObject Status2_Top;


        public UILabel Status2_Time_txt;
        public UILabel Status2_Time_txt2;


        public UILabel Status2_Lvl;

         public UISprite Status2_Bg;

         #endregion

         #region Status3
         public GameObject Status3;
         public UISprite Status3_Bg;

         public UILabel Status3_Lvl;
         #endregion

         #region Status4
         public GameObject Status4;
         public UISprite Status4_Bg;
         #endregion

         #region Status IconsShip

         public GameObject iconGO;

         public GameObject Brown_Gold;

         public GameObject Brown_Gold_Driver;
         public GameObject Brown_Gold_Brown;
         public GameObject Brown_Gold_Gold;

         public GameObject Red;

         public GameObject Red_Driver;

         public GameObject Blue;
         public GameObject Blue_Driver;

         public GameObject Purple;
         public GameObject Purple_Driver;


         #endregion

        public void Init(ShipContext context)
        {
            _context = context;

            // Resets the free label and bar sprite that FixedUpdate may have switched for an
            // earlier context, since the same view is reused across refreshes.
            Status1_Llb_Free.enabled = false;
            Status1_Timer_Bar.spriteName = "bar_main_green";

            // Each panel is active only when its number matches, so a status outside 1 to 4 leaves
            // all four hidden.
            Status1.SetActive(context.Status == 1);
            if (context.Status == 1)
            {
                Status1_Timer.SetActive(true);
                Status1_Flight.SetActive(true);

                Status1_Bg.color = context.Color;

                Status1_Lvl.text = Localization.Get("LevelLbl") + " " + _context.Lvl;
            }

            Status2.SetActive(context.Status == 2);
            if (context.Status == 2)
            {
                Status2_Normal.SetActive(true);

                // IsWaitForFly picks between the waiting-time element and the top element; both
                // time labels get the same FullTime text.
                Status2_Time_ves.SetActive(context.IsWaitForFly);
                Status2_Top.SetActive(!context.IsWaitForFly);

                Status2_Time_txt.text = context.FullTime;
                Status2_Time_txt2.text = context.FullTime;

                Status2_Bg.color = context.Color;

                Status2_Lvl.text = Localization.Get("LevelLbl") + " " + _context.Lvl;

            }

            Status3.SetActive(context.Status == 3);
            if (context.Status == 3)
            {
                Status3_Bg.color = context.Color;

                Status3_Lvl.text = Localization.Get("LevelLbl") + " " + _context.Lvl;
            }
  

            Status4.SetActive(context.Status == 4);
            if (context.Status == 4)
            {
                Status4_Bg.color = context.Color;
            }

            // Status 4 hides the icon entirely; otherwise ShipViewId 1 and 2 share one icon group
            // (brown and gold variants), 3 to 5 each have their own, and any other value shows
            // none.
            var IsActive_ic = context.Status != 4;
            iconGO.SetActive(IsActive_ic);

            if (IsActive_ic)
            {
                var IsActive_brown_gold = context.ShipViewId == 1 || context.ShipViewId == 2;
                Brown_Gold.SetActive(IsActive_brown_gold);
                if (IsActive_brown_gold)
                {
                    // The driver appears only in statuses 1 and 3; in status 2 the ship is shown
                    // without it.
                    Brown_Gold_Driver.SetActive(context.Status == 3 || context.Status == 1);
                    Brown_Gold_Brown.SetActive(context.ShipViewId == 1);
                    Brown_Gold_Gold.SetActive(context.ShipViewId == 2);
                }

                var IsActive_red = context.ShipViewId == 3;
                Red.SetActive(IsActive_red);
                if (IsActive_red)
                {
                    Red_Driver.SetActive(context.Status == 3 || context.Status == 1);
                }

                var IsActive_blue = context.ShipViewId == 4;
                Blue.SetActive(IsActive_blue);
                if (IsActive_blue)
                {
                    Blue_Driver.SetActive(context.Status == 3 || context.Status == 1);
                }

                var IsActive_purple = context.ShipViewId == 5;
                Purple.SetActive(IsActive_purple);
                if (IsActive_purple)
                {
                    Purple_Driver.SetActive(context.Status == 3 || context.Status == 1);
                }
            }
            

        }

         void FixedUpdate()
         {
             // Runs every fixed step while the status is 1, since these values change over time.
             if (_context != null && _context.Status == 1)
             {
                 Status1_Timer_val.value = _context.TimeProgressBar;

                 Status1_Timer_statusTxt1TimeLeftStr.text = _context.TimeLeftStr;

                 Status1_Llb_Free.enabled = _context.CanEndForFree;

				
                 // Violet when the timer can be finished for free, green otherwise, so a bar that
                 // crosses that point changes colour on the next step.
                 Status1_Timer_Bar.spriteName = _context.CanEndForFree ? "bar_main_violet" : "bar_main_green";
             }
         }

        /// <summary>
        /// Does nothing until Init has supplied a context.
        /// </summary>
        public void OnClick()
        {
            if (_context != null)
            {
				_context.OnClick();
            }
        }
    
    }
