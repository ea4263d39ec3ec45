using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Adds inertia to SimpleRotater: after a drag ends, the planet keeps turning at the last measured
/// angular speed, which drops by deceleration degrees per second squared until it changes sign.
/// </summary>
public class InertiaRotater : SimpleRotater
{
    private float instantaneousSpeed = 0.0f;

    public float minAverageSpeedForInertia;
    private float rotationAngle = 0.0f;

    public float deceleration = 100f;

    private LinkedList<float> angles = new LinkedList<float>();

    private LinkedList<float> times = new LinkedList<float>();

    public float timeIntervalToComputePreIntertiaInstantaneousAngularSpeed = 0.01f;

    public override void FinalizeRotation()
    {
        angles.AddLast(TotalAngle);
        times.AddLast(Time.time);
      
        CleanLists();

        // Speed over the kept window, in degrees per second; e.g. 6 degrees over 0.02 s gives 300.
        // Needs at least two samples with different times, or the division is by zero.
        instantaneousSpeed = (angles.Last.Value - angles.First.Value) /
                               (times.Last.Value - times.First.Value);

         if (Mathf.Abs(instantaneousSpeed) > minAverageSpeedForInertia)
        {
            this.isDecelerating = true;
        }
        
        times.Clear();
        angles.Clear();
        
        // memorize the current time and total angle as 'previous'
        times.AddLast(Time.time);
        // Zero, not TotalAngle: the next drag starts a new TotalAngle measured from its own
        // initial angle.
        angles.AddLast(0f);

        base.FinalizeRotation();
    }

    protected override void Start()
    {
        base.Start();
        // memorize the current time and total angle as 'previous'
        times.AddLast(Time.time);
        angles.AddLast(0f);
    }

    /// <summary>
    /// Any new drag cancels running inertia before the drag's own sample is recorded.
    /// </summary>
    public override void RotateObject(Vector2 touch)
    {
        if (isDecelerating)
        {
           isDecelerating = false;
           instantaneousSpeed = 0f;
        }

        if (times.Count == 1)
        {
            // First sample of a new drag: the baseline time is the previous frame, not the idle past.
            times.First.Value = Time.time - Time.deltaTime;
        }
     
        base.RotateObject(touch);
        angles.AddLast(TotalAngle);
        times.AddLast(Time.time);
         
        CleanLists();
    }

    bool isDecelerating = true;

    protected override void Update()
    {
        base.Update();
        if (isDecelerating)
        {
            transform.RotateAround(RotationCenter, Vector3.forward, instantaneousSpeed * Time.smoothDeltaTime);
            float temporarySpeed = instantaneousSpeed;
            // Speed moves toward zero by deceleration * dt; e.g. 300 with deceleration 100 stops
            // after about 3 s.
            instantaneousSpeed -= Mathf.Sign(instantaneousSpeed) * deceleration * Time.smoothDeltaTime;
            // A sign flip or zero means the speed has passed zero, so inertia ends here rather
            // than turning back.
            if (Mathf.Sign(temporarySpeed) * Mathf.Sign(instantaneousSpeed) <= 0)
            {
                isDecelerating = false;
            }
        }
    }

    /// <summary>
    /// Keeps only the newest samples spanning at least the interval, and always at least three, so
    /// the speed reflects the end of the drag.
    /// </summary>
    private void CleanLists()
    {
        // if fewer than 4 elements in the lists, no cleaning happens
        if (times.Count < 4)
        {
            return;
        }

        // take out the oldest time
        float t = times.First.Value;
        times.RemoveFirst();

        // drop the oldest angles and times while the remaining ones still span the interval
        if (times.Last.Value - times.First.Value < timeIntervalToComputePreIntertiaInstantaneousAngularSpeed)
        {
            // Dropping this time would shorten the span below the interval, so it is put back and
            // its angle kept.
            times.AddFirst(t);
        }
        else
        {
            // Angles and times are removed in pairs so both lists stay aligned.
            angles.RemoveFirst();
            CleanLists();
        }
    }
}
