/*
 * Rotates an object about RotationCenter by touch and settles it on one of a number of equal
 * angular sectors; Start reads that number from the current planet. RotateObject turns the touch
 * into an angle relative to InitialAngle, and ApplyRotation rotates by that whole angle after
 * LoadTransform. Once the angle passes half a sector, ChangeRestingPosition moves the resting pose
 * and InitialAngle by whole sectors and keeps only the remainder. FinalizeRotation then returns
 * the object to the resting pose, either at once or, with smoothStopping, by interpolating over
 * smoothStoppingTime in Update, while touch input and base updates are skipped.
 */
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;

public class DiscreteRotater : SimpleRotater
{
    public bool smoothStopping = true;
    public float smoothStoppingTime = 0.2f;
    private float previousTotalAngleInCurrentRotation = 0;
    protected float currentAngle = 0;
    protected float smoothStoppingProgress;
    private Vector3 positionBeforeSmoothStopping = new Vector3();
    private Quaternion rotationBeforeSmoothStopping = new Quaternion();
    /// <summary>
    /// Sector count; each sector spans 360 / numSectors degrees. It stays 0 until Start, and the
    /// sector arithmetic divides by it.
    /// </summary>
    protected float numSectors = 0;

    public bool IsSmoothStopping { get; private set; } = false;

    protected override void Start()
    {
        numSectors = Profiles.CurrentPlanet.GetSectorsCount();
        base.Start();
    }

    /// <summary>
    /// Moves from the pose captured when smooth stopping began toward the resting pose, with t =
    /// progress / smoothStoppingTime. Lerp and LerpAngle clamp t to 1, so an overshooting last
    /// frame lands exactly on the target. LerpAngle takes the shorter way round: from 350° to 10°
    /// it passes through 0°.
    /// </summary>
    protected virtual void OnSmoothStoppingStep()
    {
        transform.localPosition = Vector3.Lerp(positionBeforeSmoothStopping, PositionBeforeCurrentRotation, smoothStoppingProgress / smoothStoppingTime);
        float smoothStoppingAngle = Mathf.LerpAngle(rotationBeforeSmoothStopping.eulerAngles.z, RotationBeforeCurrentRotation.eulerAngles.z, smoothStoppingProgress / smoothStoppingTime);
        transform.localRotation = Quaternion.Euler(0, 0, smoothStoppingAngle);
    }

    protected virtual void OnSmoothStoppingFinished()
    {
        IsSmoothStopping = false;
        smoothStoppingProgress = 0;
    }

    protected override void Update()
    {
        if(this.IsSmoothStopping)
        {
            this.smoothStoppingProgress += Time.smoothDeltaTime;
            this.OnSmoothStoppingStep();
            if(smoothStoppingProgress >= smoothStoppingTime)
            {
                this.OnSmoothStoppingFinished();
            }
        } else
        {
            base.Update();
        }
    }
    
    /// <summary>
    /// Only clears the flag, so the object stays where the last step left it and Update goes back
    /// to base handling on the next frame.
    /// </summary>
    public void InteruptSmoothStopping()
    {
        this.IsSmoothStopping = false;
    }

    protected override void InitRotation(Vector2 touch)
    {
        base.InitRotation(touch);
        this.currentAngle = this.InitialAngle;
    }

    public override void FinalizeRotation()
    {
        if(this.IsSmoothStopping)
        {
            return;
        }
        ResetToNearestSector();
    }


    public override void SaveTransform()
    {
        base.SaveTransform();
    }
    public override void LoadTransform()
    {
        base.LoadTransform();
    }
    public override void RotateObject(Vector2 touch)
    {
        if (this.IsSmoothStopping)
        {
            return;
        }
        bool wasReadyForRotation = this.ReadyForRotation;
        if (!this.ReadyForRotation)
        {
            SaveTransform();
            InitRotation(touch);
        }
        float totalAngleInCurrentRotationTemp = currentAngle;
        previousTotalAngleInCurrentRotation = Mathf.DeltaAngle(this.InitialAngle, totalAngleInCurrentRotationTemp);

        // The angle is measured in screen space, from the positive x axis to the vector from the
        // projected rotation center to the touch, using the Camera on this same GameObject.
        Vector2 desiredPlanetCenterInScreenSpace = GetComponent<Camera>().WorldToScreenPoint(this.RotationCenter);

        float desiredTotalAngle =
            Utils.SignedAngle(Vector2.right, touch - desiredPlanetCenterInScreenSpace);

        float desiredTotalAngleInCurrentRotation = Mathf.DeltaAngle(InitialAngle, desiredTotalAngle);

        float authorizedTotalAngleInCurrentRotation = GetAuthorizedTotalAngle(desiredTotalAngleInCurrentRotation);
        // A nonzero request that the hook cuts to 0 counts as rejected: the ready flag is set back
        // to its value before this call and nothing is rotated.
        if (desiredTotalAngleInCurrentRotation != 0 && authorizedTotalAngleInCurrentRotation == 0)
        {
            ReadyForRotation = wasReadyForRotation;
            return;
        }

        this.TotalAngle = authorizedTotalAngleInCurrentRotation;
        currentAngle = this.InitialAngle + authorizedTotalAngleInCurrentRotation;
        float totalAngle = this.TotalAngle;
        ApplyRotation(ref totalAngle, previousTotalAngleInCurrentRotation);
        this.TotalAngle = totalAngle;
    }

    protected virtual void ApplyRotation(ref float totalAngleInCurrentRotation, float previousTotalAngleInCurrentRotation)
    {
        LoadTransform();
        this.transform.RotateAround(this.RotationCenter, Vector3.forward, totalAngleInCurrentRotation);

        // Half a sector is the switch threshold; for example, 12 sectors give 15°, so a total
        // angle past 15° changes the resting sector.
        if (Mathf.Abs(totalAngleInCurrentRotation) > (360 / (2 * numSectors)))// 360/2/8 = 22.5
        {
            OnRestingPositionWillChange(totalAngleInCurrentRotation);
            ChangeRestingPosition(ref totalAngleInCurrentRotation);
            OnRestingPositionDidChange(totalAngleInCurrentRotation);
        }
        OnObjectHasRotated(previousTotalAngleInCurrentRotation, totalAngleInCurrentRotation);
    }

    protected virtual bool OnRestingPositionWillChange(float totalAngleInCurrentRotation)
    {
        return true;
    }

    protected virtual bool OnRestingPositionDidChange(float totalAngleInCurrentRotation)
    {
        return true;
    }

    /// <summary>
    /// Sets TotalAngle to 0 and clears ReadyForRotation so the next touch starts a new rotation.
    /// With force_immediately, or with smoothing off, it snaps to the resting pose and ends any
    /// running smooth stop. Otherwise it starts a smooth stop and captures the start pose only
    /// once, so repeated calls don't restart it.
    /// </summary>
    public virtual void ResetToNearestSector(bool force_immediately = false)
    {
        this.TotalAngle = 0;
        this.ReadyForRotation = false;
        if(force_immediately || !this.smoothStopping)
        {
            if(this.IsSmoothStopping)
            {
                OnSmoothStoppingFinished();
            }
            this.transform.localRotation = RotationBeforeCurrentRotation;
            this.transform.localPosition = PositionBeforeCurrentRotation;
        } else
        {
            if(!IsSmoothStopping)
            {
                this.IsSmoothStopping = true;
                rotationBeforeSmoothStopping = this.transform.localRotation;
                positionBeforeSmoothStopping = this.transform.localPosition;
            }
        }
    }

    protected virtual void OnObjectHasRotated(float previousTotalAngleInCurrentRotation, float totalAngleInCurrentRotation) 
    {
        if(this.IsSmoothStopping)
        {
            return;
        }
    }


    protected virtual float GetAuthorizedTotalAngle(float desiredTotalAngle)
    {
        return desiredTotalAngle;
    }

    protected virtual void ChangeRestingPosition(ref float totalAngleInCurrentRotation)
    {
        if(IsSmoothStopping)
        {
            return;
        }
        // Rounds to the nearest whole sector: with 12 sectors of 30° and a total of 50°, 50/30 ≈
        // 1.67 rounds to 2, which gives 60.
        float newInitialAngle = (360 / numSectors) * Mathf.Round(totalAngleInCurrentRotation / (360 / numSectors));//from 22.5 to 67.5 ->choose 45

        // A temporary GameObject applies RotateAround to the resting pose without moving this
        // object, and is then destroyed.
        GameObject dummy = new GameObject();
        dummy.transform.position = this.PositionBeforeCurrentRotation;
        dummy.transform.rotation = this.RotationBeforeCurrentRotation;
        dummy.transform.RotateAround(this.RotationCenter, Vector3.forward, newInitialAngle);
        this.PositionBeforeCurrentRotation = dummy.transform.position;
        this.RotationBeforeCurrentRotation = dummy.transform.rotation;
        Destroy(dummy);
        // InitialAngle moves by the whole sectors and is wrapped back into -180..180.
        InitialAngle += newInitialAngle;
        if (InitialAngle > 180)
        {
            InitialAngle -= 360;
        }
        else if (InitialAngle < -180)
        {
            InitialAngle += 360;
        };

        //totalAngleInCurrentRotation: from 22.5 to 45 from -22.5 to 0
        totalAngleInCurrentRotation = totalAngleInCurrentRotation - (newInitialAngle);
        // Keeps the remainder: 50 − 60 = −10. The object still shows 50° in total, now measured
        // from the new InitialAngle, and the caller receives −10 through the ref parameter.
        if (totalAngleInCurrentRotation > 180)
        {
            totalAngleInCurrentRotation = totalAngleInCurrentRotation - 360;
        }
        else if (totalAngleInCurrentRotation < -180)
        {
            totalAngleInCurrentRotation = totalAngleInCurrentRotation + 360;
        };
    }
}
