using System;
using UnityEngine;

/// <summary>Displays visual telemetry of the car's settings or status on-screen.</summary>
[System.Serializable]
public class CarTelemetry : MonoBehaviour
{
    /// <summary>Car Controller to show the telemetry from.</summary>
    public CarControl Target;
    /// <summary>Whether to display telemetry or not.</summary>
    public bool Enabled;
    /// <summary>Whether to draw debugging gizmos or not</summary>
    public bool Gizmos;
    /// <summary>Whether to draw velocity vectors or not</summary>
    public bool Velocity;
    /// <summary>Whether to draw friction curves or not</summary>
    public bool Curves;

    public GUIStyle m_Style;

    /// <summary>Width in pixels of the curve graph</summary>
    private int SizeX = 160;
    /// <summary>Height in pixels of the curve graph</summary>
    private int SizeY = 64;

    private GUICanvas m_graphF;
    private GUICanvas m_graphS;
    private GUICanvas m_graphStabF;
    private GUICanvas m_graphStabR;
    private GUICanvas m_graphSpring;
    private GUICanvas m_graphBar0;
    private GUICanvas m_graphBar1;
    private GUICanvas m_graphBar2;

    private CarFrictionCurve SavedForwardCurve = new CarFrictionCurve();
    private CarFrictionCurve SavedSidewaysCurve = new CarFrictionCurve();
    private float savedForwardScale = 1.0f;

    private float SavedStabBarFront = 1.0f;
    private float SavedStabBarRear = 1.0f;

    private string m_sDescription = "";

    private float m_LastSpeedMS = 0;
    private float m_LastSpeedLatMS = 0;
    private Vector3 m_MaxAngularVelocity = new Vector3(0,0,0);

    public CarTelemetry()
    {
        m_Style = new GUIStyle();
    }

    public virtual void Start()
    {
        // Creates the canvases for telemetry
        m_graphF = new GUICanvas(SizeX, SizeY, 10, 10);
        m_graphS = new GUICanvas(SizeX, SizeY, 10, 25);
        m_graphF.SetAlpha(0.5f);
        m_graphS.SetAlpha(0.5f);
        m_graphF.Clear(Color.black);
        m_graphF.Grid(1, 2.0f, new Color(0.0f, 0.2f, 0.0f));// GridSpacingX=1, GridSpacingY=2
        // A brighter horizontal line is drawn every 10 pixels on top of the faint grid, then Save
        // keeps this background for Restore.
        for (int i = 10; i < m_graphF.CanvasHeight(); i += 10)
            m_graphF.LineX(i, new Color(0.0f, 0.5f, 0.0f));
        m_graphF.Save();
        m_graphS.Clear(Color.black);
        m_graphS.Grid(1, 2.0f, new Color(0.0f, 0.2f, 0.0f));// GridSpacingX=1, GridSpacingY=2
        for (int i = 10; i < m_graphS.CanvasHeight(); i += 10)
            m_graphS.LineX(i, new Color(0.0f, 0.5f, 0.0f));
        m_graphS.Save();
        m_graphStabF = new GUICanvas(96, 64, 1, 1); // 96x64 pixels med-high res
        m_graphStabR = new GUICanvas(96, 64, 1, 1); // 96x64 pixels med-high res
        m_graphStabF.SetAlpha(0.5f);
        m_graphStabR.SetAlpha(0.5f);
        m_graphStabF.Clear(Color.black);
        m_graphStabF.Grid(0.25f, 0.25f, new Color(0.0f, 0.2f, 0.0f));
        m_graphStabF.Save();
        m_graphStabR.Clear(Color.black);
        m_graphStabR.Grid(0.25f, 0.25f, new Color(0.0f, 0.2f, 0.0f));
        m_graphStabR.Save();
        // The curves need Target; without one, the graphs are not shown.
        if (Target)
        {
            UpdateFrictionCurves();
            UpdateStabBarCurves();
        }
        m_graphSpring = new GUICanvas(32, 64, 1, 1); // 32x64 pixel high-high res
        m_graphSpring.SetAlpha(0.5f);
        m_graphSpring.Clear(Color.black);
        m_graphSpring.Grid(0.5f, 0.25f, new Color(0.0f, 0.2f, 0.0f));
        m_graphSpring.Save();
        // Each 16x16 solid canvas is stretched into bars of any size; bar 0 is green, bar 1
        // yellow, bar 2 red, all at half alpha.
        m_graphBar0 = new GUICanvas(16, 16, 1, 1); // For showing a one-pixel high bar graph
        m_graphBar0.Clear(new Color(0.0f, 0.5f, 0.0f, 0.5f));
        m_graphBar1 = new GUICanvas(16, 16, 1, 1); // For showing a one-pixel high bar graph
        m_graphBar1.Clear(new Color(0.5f, 0.5f, 0.0f, 0.5f));
        m_graphBar2 = new GUICanvas(16, 16, 1, 1); // For showing a one-pixel high bar graph
        m_graphBar2.Clear(new Color(0.75f, 0.0f, 0.0f, 0.5f));
    }

    /// <summary>Check if two friction curves are the same</summary>
    /// <param name="c1">Wheel Friction curve to test</param>
    /// <param name="c2">Friction curve to test</param>
    /// <returns>Wheel and curve are the same</returns>
    public virtual bool IsSameCurve(CarFrictionCurve c1, CarFrictionCurve c2)
    {
        // Each later comparison runs only while the earlier fields matched, so the result is true
        // only if all four curve fields are equal.
        bool ret = (c1.grip == c2.grip);
        if (ret)
            ret = (c1.gripRange == c2.gripRange);
        if (ret)
            ret = (c1.drift == c2.drift);
        if (ret)
            ret = (c1.driftSlope == c2.driftSlope);
        return ret;
    }

    /// <summary>Copy friction curve parameters from original wheel to cloned wheel</summary>
    /// <param name="original">Wheel to copy parameters from</param>
    /// <param name="cloned">Wheel to copy parameters to</param>
    public virtual void CloneCurve(CarFrictionCurve original, CarFrictionCurve cloned)
    {
        cloned.grip = original.grip;
        cloned.gripRange = original.gripRange;
        // Handling can be changed with:
        cloned.drift = original.drift;
        cloned.driftSlope = original.driftSlope;
    }

    /// <summary>Update the canvases with the new friction curves</summary>
    public virtual void UpdateFrictionCurves()
    {
		// Start drawing with the default settings
        if (Target.WheelFL.getWheelCollider() != null)	// Common wheel condition for telemetry
        {
            // Forwards curve - draw grids first then rescale to make drift curve
            m_graphF.Restore();
            m_graphF.LineY(Target.WheelFL.getForwardPeakSlip(), Color.gray);    // Draw grid for wheel's PEAK slip value
            m_graphF.LineY(Target.WheelFL.getForwardMaxSlip(), Color.gray); // Draw grid for wheel's MAX slip value
            CarWheelFriction.DrawScaledFrictionCurve(m_graphF, CarWheelFriction.MCforward, Target.ForwardWheelFriction, Target.WheelFL.getWheelCollider().forwardFriction.extremumSlip, Color.green);
            // Saving a copy of the parameters is what lets Update tell when the curve has changed.
            CloneCurve(Target.ForwardWheelFriction, SavedForwardCurve);
            // Sideways curve
            m_graphS.Restore();
            CarWheelFriction.DrawFrictionCurve(m_graphS, CarWheelFriction.MCsideways, Target.SidewaysWheelFriction, Color.green);
            m_graphS.LineY(Target.WheelFL.getSidewaysPeakSlip(), Color.gray);   // Draw grid for wheel's PEAK slip value
            m_graphS.LineY(Target.WheelFL.getSidewaysMaxSlip(), Color.gray);    // Draw grid for wheel's MAX slip value
            CloneCurve(Target.SidewaysWheelFriction, SavedSidewaysCurve);
        }
    }

    // Update the anti-roll bar curves in the display
    public virtual void UpdateStabBarCurves()
    {
        // Front curves
        m_graphStabF.Restore();
        // A car may lack either bar; its graph then keeps the bare grid.
        if (Target.AntiRollFront)
        {
            m_graphStabF.BiasCurve(Vector2.zero, Vector2.one, Target.AntiRollFront.AntiRollBias, Color.green);
            // The bias is stored so Update redraws only when it changes.
            SavedStabBarFront = Target.AntiRollFront.AntiRollBias;
        }
        // Rear curves
        m_graphStabR.Restore();
        if (Target.AntiRollRear)
        {
            m_graphStabR.BiasCurve(Vector2.zero, Vector2.one, Target.AntiRollRear.AntiRollBias, Color.green);
            SavedStabBarRear = Target.AntiRollRear.AntiRollBias;
        }
    }

    public virtual void Update()
    {
        // B hides the panel, and again shows it
        if (Input.GetKeyDown(KeyCode.B))
            Enabled = !Enabled;
        float FrontPeak = 1.0f;
        // The forward friction extremumSlip is used as the forward graph's scale; if it changes,
        // the curve is redrawn even when the curve parameters are the same.
        if (Target && Target.WheelFL.getWheelCollider() != null)  // Common wheel condition for telemetry
            FrontPeak = Target.WheelFL.getWheelCollider().forwardFriction.extremumSlip;    // Front forward peak values
        // The saved curves are compared field by field each frame, so the canvases are only
        // redrawn when a parameter actually changes.
        if (Target)
            if (!IsSameCurve(Target.ForwardWheelFriction, SavedForwardCurve)
                || !IsSameCurve(Target.SidewaysWheelFriction, SavedSidewaysCurve)
                || FrontPeak != savedForwardScale)
            {
                UpdateFrictionCurves();
                // The scale is stored only after the redraw, so the next frame compares against
                // the value that was drawn.
                savedForwardScale = FrontPeak;
            }
        if (Target && ((Target.AntiRollFront && Target.AntiRollFront.AntiRollBias != SavedStabBarFront)
            || (Target.AntiRollRear && Target.AntiRollRear.AntiRollBias != SavedStabBarRear)))
            UpdateStabBarCurves();
        // Draw debugging gizmos and lines
        if (Gizmos && Target)
        {
            DoWheelGizmos(Target.WheelFL);
            DoWheelGizmos(Target.WheelFR);
            DoWheelGizmos(Target.WheelRL);
            DoWheelGizmos(Target.WheelRR);
            Vector3 v3Center = Target.CenterOfMass.position;
            Vector3 v3Fwd = Target.transform.forward;
            Vector3 v3Up = Target.transform.up;
            Vector3 v3Right = Target.transform.right;
            v3Fwd *= 0.05f;
            v3Up *= 0.05f;
            v3Right *= 0.05f;
            Debug.DrawLine(v3Center - v3Fwd, v3Center + v3Fwd, Color.white);
            Debug.DrawLine(v3Center - v3Up , v3Center + v3Up , Color.white);
            Debug.DrawLine(v3Center - v3Right, v3Center + v3Right, Color.white);
        }
    }

    /// <summary>Get the color name of the amount of slip relating to tyre traction.</summary>
    /// <param name="Slip">Amount of slip (forwards or sideways).</param>
    /// <returns>The colour to annotate the slip with (also used for debugging curves)</returns>
    public virtual Color GetSlipColor(float Slip)
        {
        Slip = Mathf.Abs(Slip);
        // Exactly 1.0 still counts as green, and exactly 2.0 already counts as red.
        if (Slip <= 1.0f)
            return Color.green;
        return Slip >= 2.0f ? Color.red : Color.yellow;
    }

    /// <summary>Get the telemetry of a wheel on the car.</summary>
    /// <param name="Wheel">Wheel to be extracted - must be a CarWheel entity.</param>
    /// <param name="Compression">Amount of suspension compression</param>
    /// <returns>Telemetry for the wheel in text-readble format.</returns>
    public virtual string DoWheelTelemetry(CarWheel Wheel, float Compression)
    {
        WheelHit info;
        WheelCollider wc = Wheel.getWheelCollider();
        string wheelResult;
        if (wc.GetGroundHit(out info))
        {
            float ForwardSlipRatio = Wheel.getForwardSlipRatio();
            float SidewaysSlipRatio = Wheel.getSidewaysSlipRatio();
            // Ten arguments are passed but only eight are formatted, so the two stiffness values
            // never appear in the text.
            wheelResult = String.Format("{0} RPM:{1,4:0.} S:{2,5:0.00} F:{3,5:0.} FS:{4,5:0.00} SS:{5,5:0.00} FSR:{6,5:0.00} SSR:{7,5:0.00}\n",
                    Wheel.gameObject.name,
                    wc.rpm, Compression, info.force, info.forwardSlip, info.sidewaysSlip,
                    ForwardSlipRatio, SidewaysSlipRatio, wc.sidewaysFriction.stiffness, wc.forwardFriction.stiffness);
        }
        else
        {
            wheelResult = String.Format("{0} RPM:{1,4:0.} S:{2,5:0.00}\n",
                    Wheel.gameObject.name,
                    wc.rpm, Compression);
        }
        return wheelResult;
    }

    /// <summary>Draw in-scene telemetry of a wheel on the car.</summary>
    /// <param name="Wheel">Wheel to be extracted - must be a CarWheel entity.</param>
    public virtual void DoWheelGizmos(CarWheel Wheel)
    {
        // Forwards and sideways slip lines are coloured by slip ratio
        // Travel speed is the blue line
        // Ground Force is the white line (magenta when not compressed)
        WheelHit info;
        WheelCollider wc = Wheel.getWheelCollider();
        if (wc.GetGroundHit(out info))
        {
            float ForwardSlipRatio = Wheel.getForwardSlipRatio();
            float SidewaysSlipRatio = Wheel.getSidewaysSlipRatio();
            // Compression is the depth of the contact point below the wheel centre, minus the
            // radius, as a fraction of suspension travel. With radius 0.4, travel 0.2 and the hit
            // 0.5 below the centre, the value is (0.5 - 0.4) / 0.2 = 0.5. Zero or less means the
            // spring is not compressed, and the force line turns magenta.
            float Compress = -wc.transform.InverseTransformPoint(info.point).y - wc.radius;
            Compress /= wc.suspensionDistance;
            RaycastHit RayHit;
            // The ray length is scaled by the wheel's world Y scale because the collider's radius
            // and travel are in local units while Raycast works in world units.
            float Distance = (wc.suspensionDistance + wc.radius) * Wheel.transform.lossyScale.y;
            if (Physics.Raycast(
                    Wheel.transform.position,
                    -Wheel.transform.up,
                    out RayHit,
                    Distance))
            {
                // When the ray hits, its point replaces the contact point from GetGroundHit; when
                // it misses, the collider's own point is kept.
                info.point = RayHit.point;
            }
            // Force is divided by 10000 so a typical wheel load gives a line about a metre long;
            // 5000 N draws 0.5 m.
            Debug.DrawLine(info.point, info.point + Wheel.transform.up*(info.force/10000.0f),
                Compress > 0 ? Color.white : Color.magenta); // Ground Force white or magenta
            Debug.DrawLine(info.point, info.point - Wheel.transform.forward*info.forwardSlip, GetSlipColor(ForwardSlipRatio)); // Forwards Slip forwards axis
            Debug.DrawLine(info.point, info.point - Wheel.transform.right*info.sidewaysSlip, GetSlipColor(SidewaysSlipRatio));  // Sideways Slip sideways axis
            if (Velocity)
                Debug.DrawLine(info.point, info.point + Target.rigidbody.GetPointVelocity(info.point), Color.blue); // travel speed
        }
    }

    /// <summary>Get the telemetry of the car.</summary>
    public virtual void DoTelemetry()
    {
        // The text is cleared first, so disabling telemetry or losing the target leaves an empty
        // panel instead of stale values.
        m_sDescription = "";
        if (!(Enabled && Target)) return;
        // Telemetry magic happens here....!
        // Suspension Distance in metres
        float FLExtension = 0;
        float FRExtension = 0;
        float RLExtension = 0;
        float RRExtension = 0;
        float FStab = 0;
        float RStab = 0;
        if (Target.AntiRollFront)
        {
            FLExtension = Target.AntiRollFront.getExtensionL();
            FRExtension = Target.AntiRollFront.getExtensionR();
            FStab = Target.AntiRollFront.getAntiRollRatio();
        }
        if (Target.AntiRollRear)
        {
            RLExtension = Target.AntiRollRear.getExtensionL();
            RRExtension = Target.AntiRollRear.getExtensionR();
            RStab = Target.AntiRollRear.getAntiRollRatio();
        }
        m_sDescription += DoWheelTelemetry(Target.WheelFL, FLExtension);
        m_sDescription += DoWheelTelemetry(Target.WheelFR, FRExtension);
        m_sDescription += DoWheelTelemetry(Target.WheelRL, RLExtension);
        m_sDescription += DoWheelTelemetry(Target.WheelRR, RRExtension);
        m_sDescription += String.Format("Friction F: [{0,5:0.000}, {1,5:0.000}] S: [{2,5:0.000}, {3,5:0.000}]\n",
            Target.WheelFL.getForwardPeakSlip(), Target.WheelFL.getForwardMaxSlip(),
            Target.WheelFL.getSidewaysPeakSlip(), Target.WheelFL.getSidewaysMaxSlip());
        m_sDescription += String.Format("Grip F:{0,4:0.00} R:{1,4:0.00} Stab F:{2,5:0.000} R:{3,5:0.000} Steer L:{4,5:0.0} R:{5,5:0.0}\n",
            Target.WheelFL.getDriftFactor(), Target.WheelRL.getDriftFactor(), FStab, RStab,
            Target.getSteerL(), Target.getSteerR());
        float FwdSpeedMS = Vector3.Dot(Target.rigidbody.velocity, Target.transform.forward);
        float LatSpeedMS = Vector3.Dot(Target.rigidbody.velocity, Target.transform.right);
        float Roll = Target.transform.localEulerAngles.z;
        // localEulerAngles come back in 0..360; folding values above 180 gives a signed angle, so
        // a roll of 350 degrees shows as -10.
        if (Roll > 180.0f) Roll -= 360.0f;
        float Pitch = Target.transform.localEulerAngles.x;
        // Same fold for pitch, so nose-down and nose-up read with opposite signs instead of near 0
        // and near 360.
        if (Pitch > 180.0f) Pitch -= 360.0f;
        Vector3 AngVelocity = Target.rigidbody.angularVelocity;
        // The maxima hold the largest absolute angular velocity seen on each axis since the
        // component was created and are never reset.
        if (Mathf.Abs(AngVelocity.x) > m_MaxAngularVelocity.x)
            m_MaxAngularVelocity.x = Mathf.Abs(AngVelocity.x);
        if (Mathf.Abs(AngVelocity.y) > m_MaxAngularVelocity.y)
            m_MaxAngularVelocity.y = Mathf.Abs(AngVelocity.y);
        if (Mathf.Abs(AngVelocity.z) > m_MaxAngularVelocity.z)
            m_MaxAngularVelocity.z = Mathf.Abs(AngVelocity.z);
        m_sDescription += String.Format("\nSpeed:{0,6:0.00} m/s {1,5:0.0} km/h {2,5:0.0} mph" +
                                        "\n  Abs:{3,6:0.00} m/s Lat:{4,5:0.00} m/s"+
                                        "\n  Acc:{5,5:0.00} m/s2 Lat:{6,5:0.00} m/s2" +
                                        "\nPitch:{7,6:0.00} Roll:{8,6:0.00}  Max:{9,6:0.00}\n",
                                        FwdSpeedMS, FwdSpeedMS * 3.6f, FwdSpeedMS * 2.237f,
                                        Target.rigidbody.velocity.magnitude, LatSpeedMS,
                                        (FwdSpeedMS-m_LastSpeedMS)/Time.deltaTime,
                                        (LatSpeedMS-m_LastSpeedLatMS)/Time.deltaTime,
                                        Pitch, Roll, Target.getMaxRollAngle());
        // Only arguments 0, 2, 3 and 5 appear in the format string, so the y components are passed
        // but not shown.
        m_sDescription += String.Format(" AngV: {0,5:0.00},{2,5:0.00} Max:{3,5:0.00},{5,5:0.00}\n",
                                        AngVelocity.x, AngVelocity.y, AngVelocity.z,
                                        m_MaxAngularVelocity.x, m_MaxAngularVelocity.y, m_MaxAngularVelocity.z);
        // These must be stored only after the acceleration has been formatted above, or it would
        // always read zero.
        m_LastSpeedMS = FwdSpeedMS;
        m_LastSpeedLatMS = LatSpeedMS;
        m_sDescription += String.Format("\nGear: {0} Accel:{1,5:0.00} Brake:{2,5:0.00} Handbrake:{3,5:0.00} Steer:{4,5:0.00}\n" +
                                        "MotorMax:{5,4:0.0} BrakeMax:{6,4:0.0}\n",
                Target.getGear(), Target.getMotor(), Target.getBrake(), Target.getHandBrake(), Input.GetAxis("Horizontal"),
                Target.motorMax, Target.brakeMax);
        CarSettings Settings = Target.GetComponent<CarSettings>();
        // When stabilizerMode is 0, the mode name is wrapped as "Auto (...)".
        if (Settings) m_sDescription += String.Format("StabMode: {0}{1}{2}\n{3}{4}{5}{6}{7}\n",
                Settings.stabilizerMode!=0 ? "" : "Auto (",
                Settings.getStabilizerModeStr(),
                Settings.stabilizerMode!=0 ? "" : ") ",
                Settings.abs ? "ABS " : "",
                Settings.tc ? "TC " : "",
                Settings.esp ? "ESP " : "",
                Settings.getTractionAxleStr()+" ",
                Time.timeScale < 1.0f ? "Slow-Motion " : "");

    }

    /// <summary>Make all of the telemetry happen</summary>
    public virtual void FixedUpdate()
    {
        // Telemetry is collected in FixedUpdate so its speed differences line up with physics
        // steps, while OnGUI only draws the last text.
        DoTelemetry();
    }

    /// <summary>Draw the performance of the slip on the curve itself.</summary>
    /// <param name="x">GUI x coordinate.</param>
    /// <param name="y">GUI y coordinate.</param>
    /// <param name="graph">Curve being parsed, field must be a GUICanvas name.</param>
    /// <param name="slip">Current slip value.</param>
    /// <param name="slipRatio">Ratio of peak forwards slip to current forwards slip value.</param>
    public virtual void DrawCurvePerformance(float x, int y, GUICanvas graph, float slip, float slipRatio)
    {
        GUICanvas Bar = null;
        slip = Mathf.Abs(slip);
        slipRatio = Mathf.Abs(slipRatio);
        if (slip > 0)
        {
            // Slip is capped at the canvas width so the bar never draws past the right edge of the
            // curve graph.
            if (slip > graph.CanvasWidth()) slip = graph.CanvasWidth();
            // The bar colour follows the same thresholds as GetSlipColor: below 1 green, below 2
            // yellow, otherwise red.
            if(slipRatio < 1.0f) Bar = m_graphBar0;
            else if (slipRatio < 2.0f) Bar = m_graphBar1;
            else Bar = m_graphBar2;
            Bar.GUIStretchDraw(x, y, slip * graph.ScaleX(), graph.PixelsHeight());
        }
    }

    /// <summary>Draw the performance of a wheel's friction curves.</summary>
    /// <param name="x">GUI x coordinate.</param>
    /// <param name="y">GUI y coordinate.</param>
    /// <param name="forwardCurve">Forwards curve being parsed, field must be a GUICanvas name.</param>
    /// <param name="sidewaysCurve">Sideways curve name being parsed, field must be a GUICanvas name.</param>
    /// <param name="Wheel">Wheel containing the traction.</param>
    public virtual void DrawWheelCurves(float x, int y, GUICanvas forwardCurve, GUICanvas sidewaysCurve, CarWheel Wheel)
    {
        forwardCurve.GUIDraw(x, y);
        // The sideways graph sits below the forward graph with a gap of one tenth of its height;
        // the performance bars use the same offset so they line up.
        sidewaysCurve.GUIDraw(x, (int)(y+forwardCurve.PixelsHeight()*1.1f));
        WheelHit info;
        WheelCollider wc = Wheel.getWheelCollider();
        if (wc.GetGroundHit(out info))
        {
            DrawCurvePerformance(x, y, forwardCurve, info.forwardSlip, Wheel.getForwardSlipRatio());
            DrawCurvePerformance(x, (int)(y+forwardCurve.PixelsHeight()*1.1f), sidewaysCurve, info.sidewaysSlip, Wheel.getSidewaysSlipRatio());
        }
    }

    /// <summary>Draw the performance of a stabiliser bar curve.</summary>
    /// <param name="x">GUI x coordinate.</param>
    /// <param name="y">GUI y coordinate.</param>
    /// <param name="graph">Anti-Roll bar curve being parsed, field must be a GUICanvas name.</param>
    /// <param name="Bar">Stabiliser bar to be ingested.</param>
    public virtual void DrawStabBarCurve(float x, int y, GUICanvas graph, CarAntiRollBar Bar)
    {
        if (!Bar) return;   // The bar is optional, as in DoTelemetry
        GUICanvas Pixel = m_graphBar0;
        float Ratio = Mathf.Abs(Bar.getAntiRollRatio());
        float Travel = Mathf.Abs(Bar.getAntiRollTravel());
        // The bar turns red above 0.75 of the absolute anti-roll ratio and yellow above 0.5; its
        // length is the absolute bar travel scaled to the graph.
        if (Ratio>0.75) Pixel = m_graphBar2;
        else if (Ratio>0.5) Pixel = m_graphBar1;
        graph.GUIDraw(x, y);
        Pixel.GUIStretchDraw(x, y, Travel*graph.ScaleX(), graph.PixelsHeight());
    }

    /// <summary>Draw the performance of a suspension wheel's spring curve.</summary>
    /// <param name="x">GUI x coordinate.</param>
    /// <param name="y">GUI y coordinate.</param>
    /// <param name="graph">Spring curve being parsed, field must be a GUICanvas name.</param>
    /// <param name="WheelCol">Wheel's WheelCollider component to be examined.</param>
    /// <param name="travel">Suspension extension of the wheel.</param>
    public virtual void DrawSuspensionPerformance(float x, int y, GUICanvas graph, WheelCollider WheelCol, float travel)
    {
        GUICanvas Bar = null;
        GUICanvas Bar2 = null;
        WheelHit info;
        bool groundContact = WheelCol.GetGroundHit(out info);
        // The extension is inverted so the bar grows with compression. A value of 1 or more is
        // shown in the warning colour before it is clamped to 0..1 for drawing.
        travel = 1.0f - travel;
        // Weight is the ground force as a fraction of spring stiffness; 1 or more draws the
        // right-hand bar in the middle colour. It is computed before the contact test, but it is
        // only used when the wheel is grounded.
        float Weight = info.force/WheelCol.suspensionSpring.spring;
        if(groundContact)
        {
            if(travel>=1.0f) Bar = m_graphBar2;
            else Bar = m_graphBar0;
            if(Weight>=1.0f) Bar2 = m_graphBar1;
            else Bar2 = m_graphBar0;
            travel = Mathf.Clamp01(travel);
            Weight = Mathf.Clamp01(Weight);
            // Each bar fills upward from the bottom of the graph: the top is lowered by (1 -
            // fraction) of the height, and the bar takes the left or right half of the canvas
            // width.
            Bar.GUIStretchDraw(x, y+(1-travel)*graph.PixelsHeight(), 0.5f*graph.ScaleX(), (int)(travel*graph.PixelsHeight()));
            Bar2.GUIStretchDraw(x+0.5f*graph.ScaleX(), y+(1-Weight)*graph.PixelsHeight(), 0.5f*graph.ScaleX(), (int)(Weight*graph.PixelsHeight()));
        }
    }

    /// <summary>Draw the performance of a suspension wheel set.</summary>
    /// <param name="x">GUI x coordinate.</param>
    /// <param name="y">GUI y coordinate.</param>
    /// <param name="Bar">Stabiliser bar to be drawn.</param>
    public virtual void DrawSuspension(float x, int y, CarAntiRollBar Bar)
    {
        if (!Bar) return;   // The bar is optional, as in DoTelemetry
        m_graphSpring.GUIDraw(x, y);
        // The right wheel's spring graph is placed one graph width plus 4 pixels to the right of
        // the left one.
        m_graphSpring.GUIDraw(x+m_graphSpring.PixelsWidth()+4, y);
        DrawSuspensionPerformance(x, y, m_graphSpring, Bar.WheelL, Bar.getExtensionL());
        DrawSuspensionPerformance(x+m_graphSpring.PixelsWidth()+4, y, m_graphSpring, Bar.WheelR, Bar.getExtensionR());
    }

    /// <summary>Draw the GUI telemetry components.</summary>
    public virtual void OnGUI() {
        if (!Enabled)
            return;
        GUI.Box(new Rect(8, 8, 440, 231), "Telemetry (B to hide)");
        GUI.Label(new Rect(16, 28, 600, 205), m_sDescription, m_Style);
        if (Curves && Target)
        {
            DrawWheelCurves(460, 4, m_graphF, m_graphS, Target.WheelFL);
            // Graphs are laid out on a grid spaced at 1.1 times the canvas size, front wheels on
            // top and rear wheels two rows down, with the suspension and anti-roll graphs in a
            // third column.
            DrawWheelCurves(460+m_graphF.PixelsWidth()*1.1f, 4, m_graphF, m_graphS, Target.WheelFR);
            DrawSuspension(460+m_graphF.PixelsWidth()*2.2f+14, 4, Target.AntiRollFront);
            DrawStabBarCurve(460+m_graphF.PixelsWidth()*2.2f, (int)(4+m_graphF.PixelsHeight()*1.1f), m_graphStabF, Target.AntiRollFront);
            DrawWheelCurves(460, (int)(4+m_graphF.PixelsHeight()*2.2f), m_graphF, m_graphS, Target.WheelRL);
            DrawWheelCurves(460+m_graphF.PixelsWidth()*1.1f, (int)(4+m_graphF.PixelsHeight()*2.2f), m_graphF, m_graphS, Target.WheelRR);
            DrawSuspension(460+m_graphF.PixelsWidth()*2.2f+14, (int)(4+m_graphF.PixelsHeight()*2.2f), Target.AntiRollRear);
            DrawStabBarCurve(460+m_graphF.PixelsWidth()*2.2f, (int)(4+m_graphF.PixelsHeight()*3.3f), m_graphStabR, Target.AntiRollRear);
        }
    }
}
