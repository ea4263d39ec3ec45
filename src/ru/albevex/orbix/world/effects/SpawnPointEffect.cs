using UnityEngine;

namespace Assets.Scripts.Utils
{
    // Marker under a dragged attack card: the allowed look over the player's terrain, the forbidden one elsewhere.
    public class SpawnPointEffect : MonoBehaviour
    {
        public GameObject allowedEffect;
        public GameObject forbiddenEffect;

        public void SetState(bool isAllowed)
        {
            allowedEffect.SetActive(isAllowed);
            forbiddenEffect.SetActive(!isAllowed);
        }

        public void SetPos(Vector3 localPosition)
        {
            allowedEffect.transform.localPosition = localPosition;
            forbiddenEffect.transform.localPosition = localPosition;
        }
    }
}
