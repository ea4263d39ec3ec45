/*
 * Builds and refreshes the ships board list: it collects ShipsItemViewBinding views (existing
 * children, or prefab copies when there are none) and fills them from the ShipsBoard context.
 * Views are created only while the list is empty; later refreshes just call Init. A refresh
 * happens on enable and whenever the shared IsChange flag is set, which FixedUpdate polls and then
 * clears.
 */
using System.Collections.Generic;
using UnityEngine;


    public class ShipsBoardViewBinding : MonoBehaviour
    {
        public GameObject itemPrefub = null;
        public UINewTable table;

        ShipStarsItemViewBinding starsShip;

        public int count = 4;

        List<ShipsItemViewBinding> items = new List<ShipsItemViewBinding>();
       
        public void Instantiate()
        {
            // This guard makes repeated calls harmless once views are collected.
            if (items.Count==0)
            {
                starsShip = GetComponentInChildren<ShipStarsItemViewBinding>();

                ShipsItemViewBinding[] childItems = GetComponentsInChildren<ShipsItemViewBinding>();

                // Children already in the hierarchy take precedence; count and itemPrefub are used
                // only when there are none.
                if(childItems.Length > 0)
                {
                    for (int i = 0; i < childItems.Length; i++)
                    {
                        GameObject itemGO = childItems[i].gameObject;

                        itemGO.transform.parent = transform;
                        itemGO.transform.localPosition = Vector3.zero;
                        itemGO.transform.localScale = Vector3.one;
                        itemGO.SetActive(true);

                        items.Add(childItems[i]);

                    }
                }else
                {
                    for (int i = 0; i < count; i++)
                    {
                        GameObject itemGO = GameObject.Instantiate(itemPrefub, Vector3.zero, Quaternion.identity);
                        itemGO.transform.parent = transform;
                        itemGO.transform.localPosition = Vector3.zero;
                        itemGO.transform.localScale = Vector3.one;
                        itemGO.SetActive(true);

                        items.Add(itemGO.GetComponent<ShipsItemViewBinding>());
                    }
                }
              


                table.Reposition();
            }
            

            
        }

         public void Init()
         {
             ShipsBoardContext context = RootModel.instance.rootContext.ShipsBoard;

             EZData.Collection<ShipContext> cont = context.Items;

            // Contexts map to views by index, so there must be at least as many views as context
            // items; surplus views keep their previous data.
            for (int i = 0; i < cont.Count; i++)
             {
                ShipContext shipContext = cont.GetItem(i);

				items[i].Init(shipContext);
             }

            starsShip.Init(context.starShipType, context.starsToChestLastTime, context.starCount, context.starsToChestNextTime);

         }


         void OnEnable()
         {
			if(items.Count == 0)
			{
				Instantiate();
			}

			Init();
         }


         void FixedUpdate()
         {
             bool change = RootModel.instance.rootContext.ShipsBoard.IsChange;

             // After refreshing, the flag is cleared and the arrived-ship count recalculated, so
             // one change request causes one refresh.
             if (change)
             {
				if(items.Count == 0)
				{
					Instantiate();
				}

				Init();


                RootModel.instance.rootContext.ShipsBoard.IsChange = false;
                RootModel.instance.rootContext.ShipsBoard.CalcArrivedShipCount();
             }
         }

     
    }
