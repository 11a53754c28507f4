// Stand-in for the render pipeline's DebugManager.
namespace UnityEngine.Rendering;

public class DebugManager
{
    public static DebugManager instance { get; } = new();
    public bool enableRuntimeUI { get; set; } = true;  // on until something turns it off
}
