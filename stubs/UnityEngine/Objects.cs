// Stand-in for the Unity engine (not Unity itself): objects, components and wheel physics data.
// There is no physics: the host sets what physics would report (contacts, rpm, velocities).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only tests for null; Unity's operator also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class GameObject : Object
    {
        private readonly List<Component> m_Components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// Only creates and attaches the component; Unity's AddComponent on an active object also
        /// runs its Awake, which the host here calls by hand.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            m_Components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => m_Components.OfType<T>().FirstOrDefault();
    }

    /// <summary>Position and attitude; localEulerAngles turn by z, then x, then y (degrees).</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localEulerAngles;
        public Vector3 lossyScale = new Vector3(1, 1, 1);

        public Vector3 forward => Rotate(new Vector3(0, 0, 1), 1);
        public Vector3 up => Rotate(new Vector3(0, 1, 0), 1);
        public Vector3 right => Rotate(new Vector3(1, 0, 0), 1);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Rotate(point - position, -1);
            return new Vector3(local.x / lossyScale.x, local.y / lossyScale.y, local.z / lossyScale.z);
        }

        // sign 1 turns z, x, y; sign -1 undoes it (-y, -x, -z).
        private Vector3 Rotate(Vector3 v, int sign)
        {
            Vector3 a = localEulerAngles * (sign * Mathf.Deg2Rad);
            if (sign > 0) v = TurnZ(v, a.z);
            else v = TurnY(v, a.y);
            v = TurnX(v, a.x);
            return sign > 0 ? TurnY(v, a.y) : TurnZ(v, a.z);
        }

        private static Vector3 TurnX(Vector3 v, float a) =>
            new Vector3(v.x, v.y * Mathf.Cos(a) - v.z * Mathf.Sin(a), v.y * Mathf.Sin(a) + v.z * Mathf.Cos(a));
        private static Vector3 TurnY(Vector3 v, float a) =>
            new Vector3(v.x * Mathf.Cos(a) + v.z * Mathf.Sin(a), v.y, v.z * Mathf.Cos(a) - v.x * Mathf.Sin(a));
        private static Vector3 TurnZ(Vector3 v, float a) =>
            new Vector3(v.x * Mathf.Cos(a) - v.y * Mathf.Sin(a), v.x * Mathf.Sin(a) + v.y * Mathf.Cos(a), v.z);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        /// <summary>
        /// Turns about transform.position; Unity's rigidbody turns about its centre of mass.
        /// </summary>
        public Vector3 GetPointVelocity(Vector3 point) =>
            velocity + Vector3.Cross(angularVelocity, point - transform.position);
    }

    public struct JointSpring
    {
        public float spring;
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip;
        public float stiffness;
    }

    public struct WheelHit
    {
        public Vector3 point;
        public float force;
        public float forwardSlip;
        public float sidewaysSlip;
    }

    /// <summary>A wheel; isGrounded and hit are what physics would report, set by the host.</summary>
    public class WheelCollider : Component
    {
        public float radius;
        public float suspensionDistance;
        public JointSpring suspensionSpring;
        public WheelFrictionCurve forwardFriction;
        public WheelFrictionCurve sidewaysFriction;
        public float rpm;
        public float steerAngle;
        public bool isGrounded;
        public WheelHit hit;

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = isGrounded ? this.hit : new WheelHit();
            return isGrounded;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    /// <summary>The only collider is flat ground at y = 0.</summary>
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            if (direction.y >= 0 || origin.y < 0)
                return false;
            float t = -origin.y / direction.y;
            if (t * direction.magnitude > distance)
                return false;
            hitInfo.point = origin + direction * t;
            return true;
        }
    }
}
