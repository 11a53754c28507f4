// Stand-in for the Unity engine, in a world of boxes; Host, its loop, is not Unity's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static System.MathF;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public float magnitude => Sqrt(x * x + y * y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new(0, 1, 0);
    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => Sqrt(sqrMagnitude);
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;
    public void Normalize() => this = normalized;
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public struct Quaternion
{
    N.Quaternion q;
    public static Quaternion Euler(float x, float y, float z) =>
        new() { q = N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };
    public static Quaternion LookRotation(Vector3 forward, Vector3 up) => Euler(0, Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);  // yaw only
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new() { q = N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp01(t)) };
    public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
    {
        float angle = 2 * Acos(Min(Abs(N.Quaternion.Dot(from.q, to.q)), 1)) * Mathf.Rad2Deg;
        return angle == 0 ? to : Slerp(from, to, maxDegreesDelta / angle);
    }
    public static Vector3 operator *(Quaternion r, Vector3 v)
    {
        var turned = N.Vector3.Transform(new(v.x, v.y, v.z), r.q);
        return new(turned.X, turned.Y, turned.Z);
    }
}

public static class Mathf
{
    public const float Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
    public static float Exp(float power) => MathF.Exp(power);
    public static float Sqrt(float f) => MathF.Sqrt(f);
    public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
}

public static class Time { public static float deltaTime, time; }

/// <summary>
/// Only a null reference tests false here, unlike Unity, where a destroyed object also tests false.
/// </summary>
public class Object { public static implicit operator bool(Object o) => o != null; }

public class GameObject : Object
{
    public Transform transform { get; }
    public GameObject() => transform = AddComponent<Transform>();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        Host.components.Add(component);
        // Start is never called here or by Host, unlike Unity, which calls it once before a
        // behaviour's first Update.
        foreach (var method in new[] { "Awake", "OnEnable" }) Host.Call(component, method);
        return component;
    }
}

public class Component : Object
{
    internal GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => Host.components.Where(c => c.gameObject == gameObject).OfType<T>().FirstOrDefault();
    /// <summary>
    /// Only the component's own GameObject is searched, unlike Unity, which also searches its
    /// children.
    /// </summary>
    public T GetComponentInChildren<T>() => GetComponent<T>();
}

public class MonoBehaviour : Component { }

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.Euler(0, 0, 0);
    /// <summary>
    /// A plain field with no effect here, unlike Unity, where a parent's position and rotation
    /// carry into this transform's own.
    /// </summary>
    public Transform parent;
    public Vector3 forward => rotation * new Vector3(0, 0, 1);
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public Vector3 eulerAngles => new(0, (Atan2(forward.x, forward.z) * Mathf.Rad2Deg + 360) % 360, 0);  // the yaw alone is read
}

public class Camera : Component
{
    /// <summary>
    /// The first Camera added is returned without a tag check, unlike Unity, which looks for one
    /// tagged MainCamera.
    /// </summary>
    public static Camera main => Host.components.OfType<Camera>().FirstOrDefault();
}

public class BoxCollider : Component
{
    public Vector3 size;
    internal Vector3 min => transform.position - size * 0.5f;
    internal Vector3 max => transform.position + size * 0.5f;
    internal bool Under(Vector3 p) => p.x >= min.x && p.x <= max.x && p.z >= min.z && p.z <= max.z;
    internal bool Touches(Vector3 centre, float radius) => (Closest(centre) - centre).magnitude < radius;
    internal Vector3 Closest(Vector3 p) => new(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
}

// The feet, a point at transform.position: boxes block it sideways and it lands on their tops.
public class CharacterController : Component
{
    public bool isGrounded { get; private set; }

    public void Move(Vector3 motion)
    {
        Vector3 p = transform.position, side = p + new Vector3(motion.x, 0, motion.z);
        if (!Physics.boxes.Any(b => b.Under(side) && side.y >= b.min.y && side.y < b.max.y)) p = side;
        float y = p.y + motion.y;
        foreach (var b in Physics.boxes)
            if (b.Under(p) && b.max.y <= p.y && b.max.y > y) y = b.max.y;
        transform.position = p = new Vector3(p.x, y, p.z);
        isGrounded = Physics.boxes.Any(b => b.Under(p) && Abs(y - b.max.y) < 0.01f);  // 1 cm skin
    }
}

public class AnimatorControllerParameter { public string name; }

public class Animator : Component
{
    public AnimatorControllerParameter[] parameters = { };
    readonly Dictionary<string, float> values = new();
    /// <summary>
    /// Any name is stored and read back whether or not it is listed in parameters, unlike Unity,
    /// which ignores a name its controller lacks.
    /// </summary>
    public void SetFloat(string name, float value) => values[name] = value;
    public void SetFloat(string name, float value, float dampTime, float deltaTime) =>
        SetFloat(name, GetFloat(name) + (value - GetFloat(name)) * Mathf.Clamp01(deltaTime / dampTime));
    public void SetBool(string name, bool value) => SetFloat(name, value ? 1 : 0);
    /// <summary>
    /// A trigger stays true until it is set back to false, unlike Unity, which resets it when a
    /// transition uses it.
    /// </summary>
    public void SetTrigger(string name) => SetBool(name, true);
    public float GetFloat(string name) => values.GetValueOrDefault(name);
    public bool GetBool(string name) => GetFloat(name) != 0;
}

public struct RaycastHit { public float distance; }

public struct LayerMask { public static implicit operator LayerMask(int value) => new(); }  // layers are not modelled

public enum QueryTriggerInteraction { Ignore }

public static class Physics
{
    internal static IEnumerable<BoxCollider> boxes => Host.components.OfType<BoxCollider>();

    // Centimetre steps; distance is how far the centre moved; boxes it overlaps at the origin are ignored.
    public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo,
        float maxDistance, LayerMask layerMask, QueryTriggerInteraction queryTriggerInteraction)
    {
        hitInfo = default;
        var struck = boxes.Where(b => !b.Touches(origin, radius)).ToList();
        for (float t = 0; t <= maxDistance; t += 0.01f)
        {
            Vector3 centre = origin + direction * t;
            if (!struck.Any(b => b.Touches(centre, radius))) continue;
            hitInfo.distance = t;
            return true;
        }
        return false;
    }
}

public class RequireComponent(Type type) : Attribute;
public class SerializeField : Attribute;
public class HeaderAttribute(string header) : Attribute;
public class TooltipAttribute(string tooltip) : Attribute;
public class RangeAttribute(float min, float max) : Attribute;
public class RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType type) : Attribute;
public enum RuntimeInitializeLoadType { BeforeSceneLoad }

public static class Host
{
    internal static readonly List<Component> components = new();
    const BindingFlags Any = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // Starts the world afresh and runs the start-up hooks.
    public static void Start()
    {
        components.Clear();
        foreach (var hook in typeof(Host).Assembly.GetTypes().SelectMany(t => t.GetMethods(Any)))
            if (hook.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) hook.Invoke(null, null);
    }

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        foreach (var method in new[] { "Update", "LateUpdate" })
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Call(b, method);
    }

    internal static void Call(Component c, string method) => c.GetType().GetMethod(method, Any)?.Invoke(c, null);
}
