/*
 * Ground move state that uses the "run" animation instead of the default one.
 */
using UnityEngine;

public class NeutralGroundRun: NeutralGroundMoveState
{
    protected const string RunAnimationKey = "run";

    protected override string GetAnimationKey()
    {
        return RunAnimationKey;
    }
}
