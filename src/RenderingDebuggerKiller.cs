/*
 * Turns off the render pipeline's runtime debug UI once, before the first scene loads.
 */
using UnityEngine;
using UnityEngine.Rendering;

public static class RenderingDebuggerKiller
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void DisableDebugger()
    {
        DebugManager.instance.enableRuntimeUI = false;
    }
}
