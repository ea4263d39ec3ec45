/*
 * Drives the star-chest tile on the ships board, showing stars collected out of 10, a cooldown
 * countdown, and which of three states applies. Init, called by ShipsBoardViewBinding with values
 * from the ShipsBoard context, picks exactly one of locked, click-to-open or not-yet-ready and
 * shows the matching object. FixedUpdate counts the cooldown down and, when it ends, sets
 * ShipsBoard.IsChange so the board calls Init again and the state is recomputed.
 */
using System;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using UnityEngine;
using IoC;


    public class ShipStarsItemViewBinding : MonoBehaviour
    {
        public UISprite sliderSprite;
        public UILabel starCountLbl;
        public UISlider slider;

        int star_Count;

        public GameObject LockStatus;
        public GameObject UnLockStatus;
        public GameObject ClickOpenStatus;

        public UILabel LblTime;

        /// <summary>
        /// Exactly one of these three is true after Init; OnClick branches on them.
        /// </summary>
        bool isLockStatus = false;
        bool isUnlockStatus = false;
        bool isClickOpenStatus = false;
        int timeToOpen = 0;
        /// <summary>
        /// Seconds left on the chest cooldown; a positive value means locked.
        /// </summary>
        float deltaT = 0;

        [Inject]
        public IShipsManager ShipsManager { private get; set; }

        [Inject]
        public IGameManager GameManager { private get; set; }

        [Inject]
        public IProfiles Profiles { private get; set; }

        private void Awake()
        {
            MonoInjection.Inject(this);
        }


         public void Init(int shipType, int starsToChestLastTime, int starCount, int starsToChestNextTime)
         {

             // Injects again so the managers are present even if Init runs before Awake.
             MonoInjection.Inject(this);

             SetStarCount(starCount);

             timeToOpen = starsToChestNextTime;

             UpdateDeltaT(starsToChestLastTime);

             // A running cooldown wins over the star count: with 10 stars but deltaT still above
             // zero the tile stays locked.
             if (deltaT > 0)
             {
                 isLockStatus = true;
                 isClickOpenStatus = false;
                 isUnlockStatus = false;

                 LockStatus.SetActive(true);
                 UnLockStatus.SetActive(false);
                 ClickOpenStatus.SetActive(false);


             }else if(star_Count >= 10)
             {
                 isClickOpenStatus = true;
                 isUnlockStatus = false;
                 isLockStatus = false;

                 LockStatus.SetActive(false);
                 UnLockStatus.SetActive(false);
                 ClickOpenStatus.SetActive(true);

             }else
             {
                 isUnlockStatus = true;
                 isClickOpenStatus = false;
                 isLockStatus = false;

                 LockStatus.SetActive(false);
                 UnLockStatus.SetActive(true);
                 ClickOpenStatus.SetActive(false);

             }


         }

         void UpdateDeltaT(int starsToChestLastTime)
         {
            // End of the cooldown minus now. Example: last open 1000, wait 3600, now 2000 gives
            // 2600 seconds left.
            deltaT = starsToChestLastTime + timeToOpen - GameManager.GetCurrentTime();
         }

         void SetStarCount(int count)
         {
             star_Count = count;

             // For 7 stars: label 7/10 and slider 0.7.
             starCountLbl.text = String.Format("{0}/10",count.ToString());
             slider.value = count / 10f;

             // Only exactly 10 turns the bar green; 11 would stay violet.
             sliderSprite.spriteName = count == 10 ? "bar_main_green" : "bar_main_violet";


         }

         public void OnClick()
         {
             if (isClickOpenStatus)
             {
                 // After collecting, the stars reset and deltaT becomes now + timeToOpen - now,
                 // the full wait. The state flags are not changed here; setting IsChange makes the
                 // board re-run Init, which then picks the locked state.
                 ShipsManager.CollectStarsShip();
                 Profiles.CurrentProfile.Stars = 0;

                 UpdateDeltaT(GameManager.GetCurrentTime());

                 Profiles.CurrentProfile.StarsToChestLastTime = GameManager.GetCurrentTime();


                 RootModel.instance.rootContext.ShipsBoard.starsToChestLastTime = GameManager.GetCurrentTime();
                 RootModel.instance.rootContext.ShipsBoard.IsChange = true;
                 RootModel.instance.rootContext.ShipsBoard.InitNotification();

             }

             if(isUnlockStatus)
             {
                 MainMenuController.Instance.ShowMessage(Localization.Get("NotificationGet10Stars"));
             }

             if(isLockStatus)
             {
                 // Hours are shown by integer division: 7200 seconds gives 2, and 5000 gives 1.
                 MainMenuController.Instance.ShowMessage(String.Format(Localization.Get("NotificationChestStarLock"), timeToOpen/60/60));
             }
         }

         void FixedUpdate()
         {

            if(deltaT > 0)
            {
                deltaT -= Time.fixedDeltaTime;
                LblTime.text = AlbevexHelper.GetTime((int)deltaT, true);
                if(deltaT <= 0)
            {
                    RootModel.instance.rootContext.ShipsBoard.IsChange = true;
                }
            }


         }
    }
