using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The car is the example's scene (Program.BuildCar), run a frame at a time as the engine would.
// The stand-in writes the screen and the gizmos to the console, which each test reads.
public class CarTelemetryTests
{
    private const string Green = "RGBA(0.000, 0.500, 0.000, 0.500)";
    private const string Yellow = "RGBA(0.500, 0.500, 0.000, 0.500)";
    private const string Red = "RGBA(0.750, 0.000, 0.000, 0.500)";

    /// <summary>
    /// Awake and Start have already run inside BuildCar; no frame has run yet, so FixedUpdate has
    /// not read the reported state.
    /// </summary>
    private static CarTelemetry CarAtFrame(int frame)
    {
        CarTelemetry telemetry = Program.BuildCar();
        Program.Report(telemetry.Target, frame);
        return telemetry;
    }

    private static string Capture(Action action)
    {
        // Console.Out is put back in finally, so a failing action still leaves later output on the
        // real console.
        TextWriter screen = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(screen); }
        return output.ToString();
    }

    /// <summary>
    /// Keeps only the lines that begin with the prefix; a label's text follows on its own lines
    /// after the GUI.Label line.
    /// </summary>
    private static string[] Lines(string output, string start) =>
        output.Split('\n').Where(line => line.StartsWith(start)).ToArray();

    /// <summary>The GUI line that draws a texture at (x, y), the graph first, then its bar.</summary>
    private static string[] Draws(string output, string x, string y) =>
        Lines(output, $"GUI.DrawTexture (x:{x}, y:{y}, ");

    [Fact]
    public void PanelShowsTheCarEachFixedUpdateAndNothingWhenDisabled()
    {
        CarTelemetry telemetry = CarAtFrame(3);
        string output = Capture(() => Program.RunFrame(telemetry));
        Assert.Single(Lines(output, "GUI.Box (x:8.0, y:8.0, w:440.0, h:231.0) Telemetry (B to hide)"));
        // FL sits at 0.5 − 0.02×9 = 0.32, so its extension is (0.32 − 0.35)/0.3 = −0.1 and its
        // load is 6000×1.1 = 6600. Its rpm is 15.02×1.1/(2π×0.35)×60 ≈ 451, its FSR is 0.1/3 and
        // its SSR is 4.5/2.
        Assert.Contains("WheelFL RPM: 451 S:-0.10 F: 6600 FS: 0.10 SS: 4.50 FSR: 0.03 SSR: 2.25\n" +
                        "WheelFR RPM: 451 S: 1.00\n", output);
        // Forward peak 2×1.5 = 3 and max 3×2 = 6; sideways peak 2 and max 2×3 = 6. FR is at 0.68,
        // extension 1.1, so it is in the air and reads as 1: front travel −0.1 − 1 = −1.1,
        // 1.1^0.737 ≈ 1.073 at bias 0.6, and 1.1^1.322 ≈ 1.134 at bias 0.4.
        Assert.Contains("Friction F: [3.000, 6.000] S: [2.000, 6.000]\n" +
                        "Grip F:0.63 R:0.43 Stab F:-1.073 R:-1.134 Steer L:  8.0 R:  6.0\n", output);
        // 15 forward and 0.8 sideways: 15×3.6 = 54 km/h, and the absolute speed is √(15² + 0.8²) ≈
        // 15.02.
        Assert.Contains("Speed: 15.00 m/s  54.0 km/h  33.6 mph\n  Abs: 15.02 m/s Lat: 0.80 m/s\n", output);
        Assert.Contains("Pitch: -1.00 Roll:  9.00  Max:  9.00\n AngV:  0.05,-0.30 Max: 0.05, 0.30\n", output);
        Assert.Contains("Gear: 2 Accel: 0.80 Brake: 0.00 Handbrake: 0.00 Steer: 0.40\nMotorMax: 8.0 BrakeMax: 1.0\n", output);
        // Mode 0 is Auto, which uses mode 1, Sport; traction axle 1 is Rear.
        Assert.Contains("StabMode: Auto (Sport) \nABS TC ESP Rear \n", output);

        // Roll falls back: the max stays; speed rises by 0.2 m/s in a 0.02 s step.
        Program.Report(telemetry.Target, 0);
        telemetry.Target.rigidbody.velocity = telemetry.Target.transform.forward * 15.2f + telemetry.Target.transform.right * 0.8f;
        CarSettings settings = telemetry.Target.GetComponent<CarSettings>();
        settings.stabilizerMode = 2;
        settings.abs = false;
        settings.tractionAxle = 2;
        // Time is static and shared with other tests, so the scale is reset in finally.
        Time.timeScale = 0.5f;
        try { output = Capture(() => Program.RunFrame(telemetry)); }
        finally { Time.timeScale = 1.0f; }
        Assert.Contains("  Acc:10.00 m/s2 Lat: 0.00 m/s2\nPitch: -1.00 Roll:  3.00  Max:  9.00\n", output);
        // Mode 2 gives Comfort without an Auto suffix, ABS is dropped, axle 2 gives Front+Rear,
        // and a time scale below 1 adds Slow-Motion.
        Assert.Contains("StabMode: Comfort\nTC ESP Front+Rear Slow-Motion \n", output);

        telemetry.Enabled = false;
        output = Capture(() => Program.RunFrame(telemetry));
        Assert.Empty(Lines(output, "GUI."));
        telemetry.Enabled = true;
        output = Capture(telemetry.OnGUI);
        // No FixedUpdate has run since the panel was turned back on, so the label text is empty.
        Assert.Contains("GUI.Label (x:16.0, y:28.0, w:600.0, h:205.0)\n\n", output);

        // With no car to show, only the empty panel is drawn.
        CarTelemetry idle = new GameObject("Telemetry").AddComponent<CarTelemetry>();
        idle.Enabled = idle.Curves = idle.Gizmos = true;
        idle.Start();
        output = Capture(() => { idle.FixedUpdate(); idle.Update(); idle.OnGUI(); });
        // Only the box and the label are drawn.
        Assert.Equal(2, Lines(output, "GUI.").Length);
        Assert.Empty(Lines(output, "Debug.DrawLine "));
    }

    [Fact]
    public void BKeyHidesThePanelAndShowsItAgain()
    {
        CarTelemetry telemetry = CarAtFrame(0);
        telemetry.Update();
        Assert.True(telemetry.Enabled);
        // The key stays down for both Update calls, so each one flips Enabled.
        Input.keysDown.Add(KeyCode.B);
        try
        {
            telemetry.Update();
            Assert.False(telemetry.Enabled);
            Assert.Empty(Capture(telemetry.OnGUI));
            telemetry.Update();
            Assert.True(telemetry.Enabled);
        }
        finally { Input.keysDown.Clear(); }
    }

    [Fact]
    public void FrictionGraphsAreRedrawnOnChangeAndBarsColouredBySlipRatio()
    {
        CarTelemetry telemetry = CarAtFrame(1);
        CarControl car = telemetry.Target;
        string output = Capture(() => Program.RunFrame(telemetry));
        Assert.Equal(16, Lines(output, "GUI.DrawTexture (x:460.0, ").Length + Lines(output, "GUI.DrawTexture (x:636.0, ").Length);
        // FL: forward slip 0.1 of peak 3 (green); sideways 2.5 of peak 2 (yellow); RL: forward 2.5 (green).
        Assert.EndsWith($"w:1.6, h:64.0) 16x16 {Green}", Draws(output, "460.0", "4.0")[1].Split(" #")[0]);
        Assert.EndsWith($"w:40.0, h:64.0) 16x16 {Yellow}", Draws(output, "460.0", "74.0")[1].Split(" #")[0]);
        Assert.EndsWith($"w:40.0, h:64.0) 16x16 {Green}", Draws(output, "460.0", "144.0")[1].Split(" #")[0]);
        string forward = Draws(output, "460.0", "4.0")[0], sideways = Draws(output, "460.0", "74.0")[0];

        // Slip past 2x the peak is red, and the bar stops at the graph's edge.
        car.WheelRL.getWheelCollider().hit.forwardSlip = 12;
        output = Capture(() => Program.RunFrame(telemetry));
        // RL's forward slip 12 is four times the peak of 3. At 16 pixels per slip unit the bar
        // would be 192 wide, so it is held at 160.
        Assert.EndsWith($"w:160.0, h:64.0) 16x16 {Red}", Draws(output, "460.0", "144.0")[1].Split(" #")[0]);
        // Only a slip changed, so the forward graph line, checksum included, is the same as
        // before.
        Assert.Equal(forward, Draws(output, "460.0", "4.0")[0]);

        // A new grip must redraw the forward graph and leave the sideways graph alone.
        car.ForwardWheelFriction.grip = 9;
        output = Capture(() => Program.RunFrame(telemetry));
        string regripped = Draws(output, "460.0", "4.0")[0];
        Assert.NotEqual(forward, regripped);
        Assert.Equal(sideways, Draws(output, "460.0", "74.0")[0]);

        // With extremumSlip 1 the forward peak moves from 3 to 2, so the graph changes although
        // the curve itself is the same.
        car.WheelFL.getWheelCollider().forwardFriction.extremumSlip = 1.0f;
        output = Capture(() => Program.RunFrame(telemetry));
        Assert.NotEqual(regripped, Draws(output, "460.0", "4.0")[0]);

        car.SidewaysWheelFriction.drift = 12;
        output = Capture(() => Program.RunFrame(telemetry));
        Assert.NotEqual(sideways, Draws(output, "460.0", "74.0")[0]);
    }

    [Fact]
    public void GreyLinesLandOnTheCurvesPeakAndTheEndOfItsFall()
    {
        CarControl car = CarAtFrame(0).Target;
        CarWheel wheel = car.WheelFL;
        // The forward peak and max are stretched by extremumSlip 1.5 to 3 and 6. Dividing by it
        // gives back gripRange 2 and 2×2 = 4, where friction is grip 8 and drift 6.
        float scale = wheel.getWheelCollider().forwardFriction.extremumSlip;
        CarWheelFriction forward = CarWheelFriction.MCforward, sideways = CarWheelFriction.MCsideways;
        Assert.Equal(car.ForwardWheelFriction.grip, forward.getFriction(car.ForwardWheelFriction, wheel.getForwardPeakSlip() / scale), 3);
        Assert.Equal(car.ForwardWheelFriction.drift, forward.getFriction(car.ForwardWheelFriction, wheel.getForwardMaxSlip() / scale), 3);
        // Sideways slips are not stretched: the peak is 2 (grip 20) and the max is 2×3 = 6 (drift
        // 15).
        Assert.Equal(car.SidewaysWheelFriction.grip, sideways.getFriction(car.SidewaysWheelFriction, wheel.getSidewaysPeakSlip()), 3);
        Assert.Equal(car.SidewaysWheelFriction.drift, sideways.getFriction(car.SidewaysWheelFriction, wheel.getSidewaysMaxSlip()), 3);
        // Rising to the peak, falling to the max, then on with driftSlope.
        Assert.Equal(car.SidewaysWheelFriction.grip / 2, sideways.getFriction(car.SidewaysWheelFriction, -wheel.getSidewaysPeakSlip() / 2), 3);
        Assert.Equal(car.SidewaysWheelFriction.drift + car.SidewaysWheelFriction.driftSlope,
            sideways.getFriction(car.SidewaysWheelFriction, wheel.getSidewaysMaxSlip() + 1), 3);
    }

    [Fact]
    public void AntiRollGraphsFollowTheBiasAndBarTravel()
    {
        CarTelemetry telemetry = CarAtFrame(0);
        string output = Capture(() => Program.RunFrame(telemetry));
        // Travel 0.3 - 0.7 = -0.4: front bias 0.6 gives -0.509 (yellow), rear bias 0.4 gives -0.298 (green).
        Assert.Contains("Stab F:-0.509 R:-0.298", output);
        // Both bars are 38.4 wide although the ratios differ, so the width follows the travel 0.4
        // at 96 pixels per unit; a travel of 0.7 gives 67.2 below.
        Assert.EndsWith($"w:38.4, h:64.0) 16x16 {Yellow}", Draws(output, "812.0", "74.0")[1].Split(" #")[0]);
        Assert.EndsWith($"w:38.4, h:64.0) 16x16 {Green}", Draws(output, "812.0", "215.0")[1].Split(" #")[0]);
        string front = Draws(output, "812.0", "74.0")[0];

        telemetry.Target.AntiRollFront.AntiRollBias = 0.5f;
        output = Capture(() => Program.RunFrame(telemetry));
        // A bias of 0.5 gives an exponent of 1, so the ratio equals the travel.
        Assert.Contains("Stab F:-0.400", output);
        Assert.NotEqual(front, Draws(output, "812.0", "74.0")[0]);

        // Over 0.75 is red; a wheel in the air counts as fully extended.
        telemetry.Target.AntiRollFront.AntiRollBias = 0.6f;
        telemetry.Target.WheelFR.getWheelCollider().isGrounded = false;
        output = Capture(() => Program.RunFrame(telemetry));
        // FR in the air reads as 1, so the travel is 0.3 − 1 = −0.7, and 0.7^0.737 ≈ 0.769.
        Assert.Contains("Stab F:-0.769", output);
        Assert.EndsWith($"w:67.2, h:64.0) 16x16 {Red}", Draws(output, "812.0", "74.0")[1].Split(" #")[0]);
        front = Draws(output, "812.0", "74.0")[0];

        // A car with no rear bar: its graphs are left out, the front one still follows its bias.
        telemetry.Target.AntiRollRear = null;
        telemetry.Start();
        telemetry.Target.AntiRollFront.AntiRollBias = 0.5f;
        output = Capture(() => Program.RunFrame(telemetry));
        // At bias 0.5 the front ratio is the travel itself; with no rear bar, R reads 0.
        Assert.Contains("Stab F:-0.700 R:0.000", output);
        Assert.NotEqual(front, Draws(output, "812.0", "74.0")[0]);
        Assert.Empty(Draws(output, "812.0", "215.0"));
    }

    [Fact]
    public void SuspensionBarsShowCompressionAndLoad()
    {
        CarTelemetry telemetry = CarAtFrame(0);
        string output = Capture(() => Program.RunFrame(telemetry));
        // FL: extension 0.3, so compression 0.7 of 64 pixels; load 4200 of a 5000 spring.
        Assert.StartsWith($"GUI.DrawTexture (x:826.0, y:23.2, w:16.0, h:44.0) 16x16 {Green}", Lines(output, "GUI.DrawTexture (x:826.0, y:23.2")[0]);
        Assert.StartsWith($"GUI.DrawTexture (x:842.0, y:14.2, w:16.0, h:53.0) 16x16 {Green}", Lines(output, "GUI.DrawTexture (x:842.0, y:14.2")[0]);

        Program.Report(telemetry.Target, 3);
        output = Capture(() => Program.RunFrame(telemetry));
        // FL bottomed out (red) under 6600 N (yellow); FR in the air draws no bars.
        Assert.StartsWith($"GUI.DrawTexture (x:826.0, y:4.0, w:16.0, h:64.0) 16x16 {Red}", Lines(output, "GUI.DrawTexture (x:826.0, y:4.0")[1]);
        Assert.StartsWith($"GUI.DrawTexture (x:842.0, y:4.0, w:16.0, h:64.0) 16x16 {Yellow}", Lines(output, "GUI.DrawTexture (x:842.0, y:4.0")[0]);
        // FR's extension of 1.1 leaves it off the ground, so only one texture is drawn at its
        // column.
        Assert.Single(Lines(output, "GUI.DrawTexture (x:862.0, y:4.0"));
    }

    [Fact]
    public void GizmosDrawGroundedWheelsAndTheCentreOfMass()
    {
        CarTelemetry telemetry = CarAtFrame(3);
        string output = Capture(() => Program.RunFrame(telemetry));
        string[] lines = Lines(output, "Debug.DrawLine ");
        // FL and RL on the ground (4 lines each), FR and RR in the air, 3 for the centre of mass.
        Assert.Equal(11, lines.Length);
        // The magenta line rises by load/10000 (6600 gives 0.66). Green spans FL's forward slip
        // 0.1, and red spans its sideways slip 1.5 + 3 = 4.5.
        Assert.Equal(new[]
        {
            $"Debug.DrawLine (-0.80, 0.00, 1.30) -> (-0.80, 0.66, 1.30) {Color.magenta}",
            $"Debug.DrawLine (-0.80, 0.00, 1.30) -> (-0.80, 0.00, 1.20) {Color.green}",
            $"Debug.DrawLine (-0.80, 0.00, 1.30) -> (-5.30, 0.00, 1.30) {Color.red}",
            $"Debug.DrawLine (-0.80, 0.00, 1.30) -> (0.23, 0.56, 16.51) {Color.blue}",
        }, lines.Take(4));
        // RL's sideways slip at frame 3 is 1.0 + 0.9×3 = 3.7, so its line reaches −0.8 − 3.7 =
        // −4.50.
        Assert.Equal($"Debug.DrawLine (-0.80, 0.00, -1.30) -> (-4.50, 0.00, -1.30) {Color.yellow}", lines[6]);
        // The centre of mass is at (0, 0.45, 0.1); this line spans 0.05 to 0.15 in z.
        Assert.Equal($"Debug.DrawLine (0.00, 0.45, 0.05) -> (0.00, 0.45, 0.15) {Color.white}", lines[8]);

        Program.Report(telemetry.Target, 0);
        telemetry.Velocity = false;
        lines = Lines(Capture(() => Program.RunFrame(telemetry)), "Debug.DrawLine ");
        // At frame 0 all four wheels are grounded (extensions 0.3 and 0.7). With Velocity off each
        // draws three lines: 4×3 + 3 = 15.
        Assert.Equal(15, lines.Length);
        // The load is now 6000×0.7 = 4200, so the line rises by 0.42.
        Assert.Equal($"Debug.DrawLine (-0.80, 0.00, 1.30) -> (-0.80, 0.42, 1.30) {Color.white}", lines[0]);

        telemetry.Gizmos = false;
        Assert.Empty(Lines(Capture(() => Program.RunFrame(telemetry)), "Debug.DrawLine "));
    }
}
