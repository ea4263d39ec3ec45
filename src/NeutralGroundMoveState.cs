/*
 * Ground movement along a planet surface. StartAction stores a horizontal velocity from direction
 * and speed, and ChangeVelocity turns it into a rigidbody velocity along the unit's right axis
 * plus a fixed pull toward the planet centre.
 */
using UnityEngine;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.units;
using Assets.Common.Extensions;

public class NeutralGroundMoveState: UnitMoveState
{
    public override void StartAction()
    {
        animatorHelper.SetAnimatorBool(GetAnimationKey(), true);
        // For example, direction -1 and speed 4 give a stored velocity of (-4, 0).
        float movementSpeedWithDirection = direction * movementSpeed;
        velocity = new Vector2(movementSpeedWithDirection, 0);
        isMoving = true;
        if (currentTarget != null)
        {
            ChooseDirection(currentTarget.VulnerabilityCenter);
        }
        OnActionStarted.TryCall();
    }

    protected override void ChangeVelocity()
    {
        // The centre term has a constant magnitude of 25 whatever the distance, which keeps
        // pulling the unit toward the planet while it moves.
        rigidbodyGO.velocity = velocity.x * rigidbodyGO.transform.right +
                               ((Vector3)Profiles.CurrentPlanet.GetCenter() - currentGameObject.transform.position).normalized * 25;
    }
}
