/*
 * Per-step contract; ChackComix and ChangeMenu each take a TutorialStepsEnum.
 */
namespace ru.albevex.orbix.tutorial{
	public interface ITutorialStep {
		TutorialStepsEnum GetStepType ();
		void OnTerrainUnselected ();
		void ChackComix(TutorialStepsEnum step);
		void ChangeMenu(TutorialStepsEnum step);
	}
}
