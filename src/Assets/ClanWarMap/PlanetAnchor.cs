/*
 * Holds a grid row and column, places itself by local position, and asks the map singleton to show
 * its label when clicked.
 */
using UnityEngine;

namespace Assets.ClanWarMap
{
    public class PlanetAnchor : MonoBehaviour
    {
        public int row;
        public int column;

        public void SetPosition(Vector3 pos)
        {
            transform.localPosition = pos;
        }

        void OnClick()
        {
            ClanWarsMap.instance.ShowLabel();
        }
    }
}
