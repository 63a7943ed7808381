using UnityEngine;

/// <summary>Anti-roll bar of one axle, between its left and right wheels.</summary>
public class CarAntiRollBar : MonoBehaviour
{
    public WheelCollider WheelL;
    public WheelCollider WheelR;
    /// <summary>Bias of the anti-roll curve; 0.5 is linear.</summary>
    public float AntiRollBias = 0.5f;

    /// <summary>Suspension extension of a wheel as a fraction of its travel; 1 in the air.</summary>
    private float getExtension(WheelCollider Wheel)
    {
        WheelHit hit;
        if (!Wheel.GetGroundHit(out hit)) return 1.0f;
        return (-Wheel.transform.InverseTransformPoint(hit.point).y - Wheel.radius) / Wheel.suspensionDistance;
    }

    public virtual float getExtensionL() { return getExtension(WheelL); }
    public virtual float getExtensionR() { return getExtension(WheelR); }

    /// <summary>Left extension minus right extension.</summary>
    public virtual float getAntiRollTravel()
    {
        return getExtensionL() - getExtensionR();
    }

    /// <summary>The travel read through the bias curve, with the travel's sign.</summary>
    public virtual float getAntiRollRatio()
    {
        float Travel = getAntiRollTravel();
        return Mathf.Sign(Travel) * GUICanvas.Bias(Mathf.Abs(Travel), AntiRollBias);
    }
}
