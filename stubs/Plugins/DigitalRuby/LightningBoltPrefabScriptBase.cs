// Stand-in for the DigitalRuby ThunderAndLightning plug-in: the bolt prefab component only holds its settings; nothing is drawn.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltPrefabScriptBase : MonoBehaviour
    {
        public float LifeTime = 0.5f;
    }
}
