/*
 * Shows one randomly chosen icon from a serialized list each time the component is enabled, and
 * hides all the others.
 */
using UnityEngine;
using ru.albevex.orbix.world.actions;
using System.Collections.Generic;

namespace ru.albevex.orbix.world.model.buildings
{
    public class IconForDestroyBuilding : MonoBehaviour
    {
        public List<GameObject> iconList;

        public void SelectIcon()
        {
            foreach (GameObject icon in iconList)
            {
                icon.SetActive(false);
            }
            // Random.Range with int arguments excludes the upper bound, so r runs from 0 to 4.
            // Only the first five entries can be shown, and if the list has r or fewer entries,
            // every icon stays hidden.
            int r = Random.Range(0,5);
            int num = 0;
            foreach (GameObject icon in iconList)
            {
                if (num == r)
                {
                    icon.SetActive(true);
                }
                num++;

            }
        }

        void OnEnable()
        {
            SelectIcon();
        }
    }
}
