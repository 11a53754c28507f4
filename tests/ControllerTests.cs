using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class ControllerTests
{
    public ControllerTests() => Program.Start();

    // Lines split by |; the last answer holds each part.
    [Theory]
    [InlineData("w 60", "player=(0.00, 0.00, 2.80)", "Speed=0.50")]
    [InlineData("w leftShift 60", "player=(0.00, 0.00, 5.20)", "Speed=1.00", "Jump=False")]
    [InlineData("w d", "player=(0.03, 0.00, 0.03)")]                  // a diagonal is no faster
    [InlineData("d 6", "yaw=36 ")]
    [InlineData("w d 3", "yaw=14 ")]                                  // sideways input weighs 0.2
    [InlineData("space 30", "player=(0.00, 1.16, 0.00)")]             // held: about 1.2 m up
    [InlineData("space 90", "player=(0.00, 0.00, 0.00)", "Grounded=True")]  // one jump a press
    [InlineData("space|20|space", "VerticalSpeed=-", "Grounded=False", "Jump=True")]  // none in the air
    [InlineData("space|22|space|7", "VerticalSpeed=4.53")]            // but kept until landing
    [InlineData("w leftShift 116|space", "VerticalSpeed=4.69")]       // off the edge, in coyote time
    [InlineData("w leftShift 124|space 120", "VerticalSpeed=-40.00")] // after it: no jump, a capped fall
    [InlineData("w 120|120", "camera=(0.00, 2.39, 2.10)")]
    [InlineData("120", "camera=(0.00, 1.52, -2.23)")]                 // the wall's face is at z = -2.5
    public void Answers(string lines, params string[] parts)
    {
        string answer = null;
        foreach (var line in lines.Split('|')) answer = Program.Step(line);
        foreach (var part in parts) Assert.Contains(part, answer);
    }

    [Fact]
    public void AnimatorWithoutTheParametersGetsNoneSet()
    {
        Program.animator.parameters = new AnimatorControllerParameter[0];
        Assert.Contains("Speed=0.00 Grounded=False VerticalSpeed=0.00 Jump=False", Program.Step("w space"));
    }

    [Fact]
    public void CameraTurnsWithTheParentsYaw()
    {
        Program.player.parent = new GameObject().transform;
        Program.player.parent.rotation = Quaternion.Euler(0, 300, 0);
        Assert.Contains("camera=(3.03, 2.39, -1.75)", Program.Step("120"));
    }

    [Fact]
    public void StartUpTurnsTheRenderingDebuggerOff() => Assert.False(DebugManager.instance.enableRuntimeUI);
}
