// Stand-in for Unity's Input System: what GameInput and the player call, and a keyboard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem;

// The host sets the held keys once a frame.
public class Keyboard
{
    public static Keyboard current = new();
    internal HashSet<string> held = new(), before = new();
    public void Hold(IEnumerable<string> keys) => (before, held) = (held, keys.Select(key => "<Keyboard>/" + key).ToHashSet());
}

public class InputActionMap(string name)
{
    readonly Dictionary<string, InputAction> actions = new();
    internal bool enabled;
    public InputAction this[string name] => actions[name];
    public void Enable() => enabled = true;
    public void Disable() => enabled = false;
    public InputAction AddAction(string name, string binding = null) => actions[name] = new InputAction { map = this }.With("", binding);
}

public class InputAction
{
    internal InputActionMap map;
    readonly Dictionary<string, string> bindings = new();
    public InputAction AddCompositeBinding(string composite) => this;
    public InputAction With(string part, string binding) { bindings[part] = binding; return this; }
    public bool IsPressed() => Pressed(Keyboard.current.held);
    public bool WasPressedThisFrame() => IsPressed() && !Pressed(Keyboard.current.before);
    bool Pressed(HashSet<string> keys) => map.enabled && bindings.Values.Any(keys.Contains);
    float Part(string part) => map.enabled && Keyboard.current.held.Contains(bindings[part]) ? 1 : 0;

    // The 2D vector composite: a diagonal reads as a unit vector.
    public T ReadValue<T>()
    {
        var v = new Vector2(Part("Right") - Part("Left"), Part("Up") - Part("Down"));
        return (T)(object)(v.magnitude > 0 ? new Vector2(v.x / v.magnitude, v.y / v.magnitude) : v);
    }
}
