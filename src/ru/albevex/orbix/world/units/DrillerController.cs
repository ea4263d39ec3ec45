/*
 * Driller unit controller that targets neighbouring islands and counts as an air unit only outside
 * its attack state. It can't be attacked while dying, destroyed or after the battle ends, and it
 * places its target pointer once, at triple scale.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.effects;
using UnityEngine;



namespace ru.albevex.orbix.world.units
{

public class DrillerController : BaseAirUnitController<TargetSelectorNeigbourIslands, IslandsProvider, statesControllers.DrillerStateController>
{

    public override int GetAttackAnimationCount()
    {
        return 1;
    }

    public override int GetUnitId()
    {
        return 4;
    }

    public override bool IsLoopedAttackAnimation()
    {
        return true;
    }


    public override bool IsUnvailableForAttack
    {
        get { return IsDying || AttackManager.IsBattleEnd || IsDestroyed; }
    }



    public override void SetPointer()
    {
        // HasPointer keeps a second pointer effect from being created.
        if (!HasPointer)
        {
            var obj = EffectFactory.CreateEffect<AttackTargetEffect>(View.baseGameObject);
            obj.SetTarget(this);
            obj.Play();
            obj.transform.localScale = Vector3.one*3;
            HasPointer = true;
        }
    }


    public override float GetIdleAnimationTime()
    {
        return 1.017f;
    }

    public override bool IsAirUnit()
    {
        return !stateController.IsAttackState();
    }

    public override void Reinitialize()
    {
        // Position is synced first so the island check uses it; on an island the unit walks or
        // idles, elsewhere it goes straight to idle.
        SetPhysicalPositionByGraphicPosition();

        if (UserPlanet.IsPositionOnIsland(GetPosition()))
        {
            stateController.StartWalkOrIdle();
        }
        else
        {
            stateController.EnterState<IIdleState>();
        }

    }
    public override bool IsInTheAir()
    {
        return IsAirUnit();
    }

    public override bool IsFalingDeath()
    {
        return false;
    }
    
}
}
