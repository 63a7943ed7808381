// The start: does the engine's part for one car. It builds the scene in code, sets what physics
// would report, calls Awake and Start, then runs frames of FixedUpdate, Update and OnGUI. What it
// prints is the engine stand-in's lines (stubs/UnityEngine): the screen and the scene's gizmos.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        CarTelemetry telemetry = BuildCar();
        for (int frame = 0; frame < 4; frame++)
        {
            // B goes down in frames 1 and 2: the panel hides, then shows again; its text comes back
            // at the next FixedUpdate.
            bool pressB = frame == 1 || frame == 2;
            Console.WriteLine($"--- frame {frame}{(pressB ? " (B goes down)" : "")} ---");
            if (pressB) Input.keysDown.Add(KeyCode.B);
            Report(telemetry.Target, frame);
            RunFrame(telemetry);
            Input.keysDown.Clear();
        }
    }

    /// <summary>The scene: a car with CarControl, CarSettings and a CarTelemetry showing it,
    /// four wheels, two anti-roll bars and a centre of mass. Calls Awake and Start.</summary>
    public static CarTelemetry BuildCar()
    {
        GameObject car = new GameObject("Car");
        car.transform.position = new Vector3(0, 0.5f, 0);
        car.AddComponent<Rigidbody>();
        CarControl control = car.AddComponent<CarControl>();
        car.AddComponent<CarSettings>();
        control.WheelFL = BuildWheel("WheelFL", -0.8f, 1.3f);
        control.WheelFR = BuildWheel("WheelFR", 0.8f, 1.3f);
        control.WheelRL = BuildWheel("WheelRL", -0.8f, -1.3f);
        control.WheelRR = BuildWheel("WheelRR", 0.8f, -1.3f);
        control.AntiRollFront = BuildAntiRollBar(car, control.WheelFL, control.WheelFR, 0.6f);
        control.AntiRollRear = BuildAntiRollBar(car, control.WheelRL, control.WheelRR, 0.4f);
        control.CenterOfMass = new GameObject("CenterOfMass").transform;
        control.CenterOfMass.position = new Vector3(0, 0.45f, 0.1f);
        CarTelemetry telemetry = car.AddComponent<CarTelemetry>();
        telemetry.Target = control;
        telemetry.Enabled = telemetry.Curves = telemetry.Gizmos = telemetry.Velocity = true;
        control.Awake();
        telemetry.Start();
        return telemetry;
    }

    private static CarWheel BuildWheel(string name, float x, float z)
    {
        GameObject wheel = new GameObject(name);
        wheel.transform.position = new Vector3(x, 0.5f, z);
        WheelCollider collider = wheel.AddComponent<WheelCollider>();
        collider.radius = 0.35f;
        collider.suspensionDistance = 0.3f;
        collider.suspensionSpring.spring = 5000;
        collider.forwardFriction.extremumSlip = 1.5f;
        collider.forwardFriction.stiffness = collider.sidewaysFriction.stiffness = 1;
        return wheel.AddComponent<CarWheel>();
    }

    private static CarAntiRollBar BuildAntiRollBar(GameObject car, CarWheel left, CarWheel right, float bias)
    {
        CarAntiRollBar bar = car.AddComponent<CarAntiRollBar>();
        bar.WheelL = left.getWheelCollider();
        bar.WheelR = right.getWheelCollider();
        bar.AntiRollBias = bias;
        return bar;
    }

    /// <summary>Sets what physics would report in a frame: the car speeds up, rolls more each frame
    /// and slides out, so its inner wheels bottom out and an outer wheel leaves the ground.</summary>
    public static void Report(CarControl car, int frame)
    {
        float roll = 3 + 2 * frame;
        car.transform.localEulerAngles = new Vector3(359, 0, roll);
        car.rigidbody.velocity = car.transform.forward * (12 + frame) + car.transform.right * 0.8f;
        car.rigidbody.angularVelocity = new Vector3(0.05f, 0.3f, 0.1f * -frame);
        car.motor = 0.8f;
        car.gear = 2;
        Input.axes["Horizontal"] = 0.4f;
        float speed = car.rigidbody.velocity.magnitude;
        foreach (CarWheel wheel in new CarWheel[] { car.WheelFL, car.WheelFR, car.WheelRL, car.WheelRR })
        {
            WheelCollider wc = wheel.getWheelCollider();
            bool left = wc.transform.position.x < 0, front = wc.transform.position.z > 0;
            // The body rolls onto its left wheels: their springs squeeze, the right ones stretch.
            wc.transform.position.y = 0.5f + (left ? -0.02f : 0.02f) * roll;
            float extension = (wc.transform.position.y - wc.radius) / wc.suspensionDistance;
            wc.isGrounded = extension <= 1;
            wc.hit.point = new Vector3(wc.transform.position.x, 0, wc.transform.position.z);
            wc.hit.force = 6000 * (1 - extension);
            wc.hit.forwardSlip = front ? 0.1f : 0.5f + 2 * frame;
            wc.hit.sidewaysSlip = front ? 1.5f + frame : 1.0f + 0.9f * frame;
            wc.rpm = speed * (1 + wc.hit.forwardSlip) / (2 * Mathf.PI * wc.radius) * 60;
            wc.steerAngle = front ? (left ? 8 : 6) : 0;
        }
    }

    /// <summary>One frame, in the engine's order.</summary>
    public static void RunFrame(CarTelemetry telemetry)
    {
        telemetry.Target.FixedUpdate();
        telemetry.FixedUpdate();
        telemetry.Update();
        telemetry.OnGUI();
    }
}
