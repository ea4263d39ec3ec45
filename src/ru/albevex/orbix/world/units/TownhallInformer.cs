/*
 * Town hall view that shows either its building object or its attack object: ChackView(true)
 * activates attackView and hides buildingView, false does the reverse.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units {
    public class TownhallInformer : UnitControllerrInformer {
        public GameObject buildingView;
        public GameObject attackView;
        
        public void ChackView(bool isAttack)
        {
            buildingView.gameObject.SetActive(!isAttack);
            attackView.gameObject.SetActive(isAttack);
        }
    }
}
