/*
 * Developer overlay that shows a smoothed frame rate, red below 20 fps, plus unit and effect
 * counts that other code changes through the static Instance set in Awake.
 */
using UnityEngine;

namespace ru.albevex.orbix.depend
{
	public class DevelopHudController : MonoBehaviour
	{
		public static DevelopHudController Instance { get; private set; }
		public UILabel FPSLbl;
        public UILabel UnitCounter;
        public UILabel EffectCounter;
        private int unitCount;
        private int effectCount;
       

        public void Awake()
        {
                Instance = this;
        }

        public void AddUnit()
        {
            unitCount++;
        }

        public void RemoveUnit()
        {
            unitCount--;
        }

        public void AddEffect()
        {
            effectCount++;
        }

        public void RemoveEffect()
        {
            effectCount--;
        }

        public void RemoveAllEffect()
        {
            effectCount = 0;
        }

		private void Update()
		{
			// Moving average with weight 0.1; for example, a smoothed 0.06 s frame time gives
			// 16.7, shown as "17" in red.
			deltaTime += (Time.deltaTime - deltaTime) * .1f;
			float frameRate = 1.0f/ deltaTime;
				
			FPSLbl.text = string.Format("{0:0.}", frameRate);
			FPSLbl.color = frameRate < 20 ? Color.red : Color.white;

			UnitCounter.text = string.Format("unit count: {0}", unitCount);
			EffectCounter.text = string.Format("effect count: {0}", effectCount);
		}

		private float deltaTime;
		

		private void FixedUpdate()
		{
		}
    }
}
