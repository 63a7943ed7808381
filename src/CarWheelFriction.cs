using UnityEngine;

/// <summary>Tyre friction model: reads a CarFrictionCurve as friction against slip for one direction.</summary>
public class CarWheelFriction
{
    /// <summary>Forwards (longitudinal) model.</summary>
    public static CarWheelFriction MCforward = new CarWheelFriction(2.0f);
    /// <summary>Sideways (lateral) model.</summary>
    public static CarWheelFriction MCsideways = new CarWheelFriction(3.0f);

    /// <summary>Where the fall from grip to drift ends, as a multiple of the peak slip.</summary>
    public float DriftSlipFactor;

    public CarWheelFriction(float driftSlipFactor)
    {
        DriftSlipFactor = driftSlipFactor;
    }

    /// <summary>Slip at which the curve peaks at grip.</summary>
    public virtual float getPeakSlip(CarFrictionCurve curve)
    {
        return curve.gripRange;
    }

    /// <summary>Slip at which the curve has fallen to drift.</summary>
    public virtual float getMaxSlip(CarFrictionCurve curve)
    {
        return curve.gripRange * DriftSlipFactor;
    }

    /// <summary>Friction at a slip: up to grip at the peak slip, down to drift at the max slip,
    /// then on with driftSlope.</summary>
    public virtual float getFriction(CarFrictionCurve curve, float slip)
    {
        float peak = getPeakSlip(curve);
        float max = getMaxSlip(curve);
        slip = Mathf.Abs(slip);
        if (slip <= peak)
            return curve.grip * slip / peak;
        if (slip <= max)
            return curve.grip + (curve.drift - curve.grip) * (slip - peak) / (max - peak);
        return curve.drift + curve.driftSlope * (slip - max);
    }

    /// <summary>Plot friction against slip across the canvas.</summary>
    public static void DrawFrictionCurve(GUICanvas canvas, CarWheelFriction model, CarFrictionCurve curve, Color color)
    {
        DrawScaledFrictionCurve(canvas, model, curve, 1.0f, color);
    }

    /// <summary>Plot friction against slip across the canvas, with the slip axis stretched by scale.</summary>
    public static void DrawScaledFrictionCurve(GUICanvas canvas, CarWheelFriction model, CarFrictionCurve curve, float scale, Color color)
    {
        Vector2 last = Vector2.zero;
        for (int px = 1; px <= canvas.PixelsWidth(); px++)
        {
            float x = px / canvas.ScaleX();
            Vector2 next = new Vector2(x, model.getFriction(curve, x / scale));
            canvas.Line(last, next, color);
            last = next;
        }
    }
}
