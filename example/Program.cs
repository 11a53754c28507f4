// The engine's part: start-up hooks, the scene, and frames from input lines.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;

public static class Program
{
    public static Transform player, camera;
    public static Animator animator;

    public static void Main()
    {
        Start();
        // Each input line runs its frames and prints one status line. The loop ends when standard
        // input closes.
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Step(line));
    }

    public static void Start()
    {
        // This must come first. Host.Start empties the component list and runs every method marked
        // RuntimeInitializeOnLoadMethod, so anything built before it would be dropped.
        Host.Start();
        Console.WriteLine($"rendering debugger UI: {DebugManager.instance.enableRuntimeUI}");
        // A fresh keyboard, so no keys held in an earlier run carry over.
        Keyboard.current = new Keyboard();
        Box(new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));  // floor
        Box(new Vector3(0, 2, -3), new Vector3(20, 4, 1));       // wall
        var body = new GameObject();
        body.AddComponent<CharacterController>();
        animator = body.AddComponent<Animator>();
        animator.parameters = "Speed Grounded VerticalSpeed Jump".Split(' ').Select(name => new AnimatorControllerParameter { name = name }).ToArray();
        // AddComponent runs Awake and OnEnable at once, so the controller and animator are added
        // before this behaviour.
        player = body.AddComponent<TPSPlayer_InputSystem>().transform;
        var view = new GameObject();
        view.AddComponent<Camera>();
        view.AddComponent<FollowCameraNoMouse>().target = player;
        camera = view.transform;
    }

    static void Box(Vector3 position, Vector3 size)
    {
        var box = new GameObject().AddComponent<BoxCollider>();
        (box.size, box.transform.position) = (size, position);
    }

    public static string Step(string line)
    {
        var keys = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        // A trailing number is a frame count. "w leftShift 60" holds w and Shift for 60 frames,
        // "120" holds nothing for 120 frames, and an empty line runs one frame.
        if (keys.Length > 0 && int.TryParse(keys[^1], out int count)) (frames, keys) = (count, keys[..^1]);
        for (int i = 0; i < frames; i++)
        {
            // The same keys are held on every frame of a line, so a key counts as newly pressed
            // only on the line's first frame, and only if the previous line did not hold it.
            Keyboard.current.Hold(keys);
            Host.Frame(1f / 60);
        }
        return FormattableString.Invariant($"t={Time.time:F2} player={player.position} yaw={Math.Round(player.eulerAngles.y) % 360} camera={camera.position} Speed={animator.GetFloat("Speed"):F2} Grounded={animator.GetBool("Grounded")} VerticalSpeed={animator.GetFloat("VerticalSpeed"):F2} Jump={animator.GetBool("Jump")}");
    }
}
