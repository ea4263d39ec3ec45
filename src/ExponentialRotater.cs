using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.world.common;
using UnityEngine;

/// <summary>
/// Eases the shown angle toward TotalAngle each frame with speed set by the sine of the remaining
/// gap.
/// </summary>
public class ExponentialRotater : SimpleRotater
{
    protected float currentTotalAngle = 0;//current total angle in degree of the planet from beginning of the swap
    public float speedFactor = 5;
    protected float speedCoefToSectorRotation = 1;

    protected override void Update()
    {
        var previousRotation = currentTotalAngle;
        // Sine gives almost linear speed for small gaps and slows near 180 degrees;
        // speedCoefToSectorRotation slows automatic turns.
        currentTotalAngle += speedCoefToSectorRotation * speedFactor * Time.smoothDeltaTime
            * Mathf.Sin(Mathf.DeltaAngle(currentTotalAngle, TotalAngle) * Mathf.Deg2Rad);
        //change the sign of "currentTotalAngle - TotalAngle" or "previousRotation - TotalAngle" causes currentTotalAngle to fluctuate
        if (Mathf.Sign((currentTotalAngle - TotalAngle) * (previousRotation - TotalAngle)) == -1)
        {
            currentTotalAngle = TotalAngle;
        }
        base.ApplyRotation(currentTotalAngle);
    }

    protected override void InitRotation(Vector2 touch)
    {
        base.InitRotation(touch);
		// A user swipe restores full speed after a slow automatic turn.
		speedCoefToSectorRotation = 1;
        currentTotalAngle = 0;
        StateManager.SetState(BuildModeState.Swap);
	}
	public override void RotatoTo0()
	{
		base.RotatoTo0();
        currentTotalAngle = 0;
    }

	protected override void ApplyRotation(float totalAngle)
    {
        base.ApplyRotation(totalAngle);
    }

   
}
