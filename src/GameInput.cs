/*
 * Builds a Player action map with W, A, S and D as a 2D-vector Move, left Shift as Sprint and
 * Space as Jump. The Player property wraps this same map, so enabling or disabling through either
 * one switches all three actions.
 */
using UnityEngine.InputSystem;

/// <summary>The input actions, which Unity generates from the input-actions asset.</summary>
public class GameInput
{
    private readonly InputActionMap map = new InputActionMap("Player");

    public GameInput()
    {
        map.AddAction("Move").AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w").With("Down", "<Keyboard>/s").With("Left", "<Keyboard>/a").With("Right", "<Keyboard>/d");
        map.AddAction("Sprint", binding: "<Keyboard>/leftShift");
        map.AddAction("Jump", binding: "<Keyboard>/space");
    }

    /// <summary>
    /// Each read makes a new wrapper, but every wrapper shares the one map.
    /// </summary>
    public PlayerActions Player => new PlayerActions { map = map };
    public void Enable() => map.Enable();
    public void Disable() => map.Disable();

    public struct PlayerActions
    {
        internal InputActionMap map;
        public InputAction Move => map["Move"];
        public InputAction Sprint => map["Sprint"];
        public InputAction Jump => map["Jump"];
        public void Enable() => map.Enable();
        public void Disable() => map.Disable();
    }
}
