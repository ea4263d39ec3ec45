/*
 * Starts every inner effect and counts their stop notifications, stopping this composite once the
 * number of stops equals the number of inner effects.
 */
using ru.albevex.orbix.world.effects;

namespace Assets.src.ru.albevex.orbix.world.effects
{

	public class LockedSectorEffect : BaseVFX
	{
		public BaseVFX[] innerEffects;

		protected int countStopped;

		/// <summary>
		/// Начало воспроизведения
		/// </summary>
		public override void Play()
		{
			foreach(BaseVFX effect in innerEffects)
			{
				effect.OnEffectStopped += OnStop;
				effect.Play();
			}
		}

		/// <summary>
		/// Остановка через анимацию
		/// </summary>
		private void OnStop()
		{
			countStopped++;

			if(countStopped == innerEffects.Length)
			{
				Stop();
			}
		}
	}
}
