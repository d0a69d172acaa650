using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using MouseComboDevice360King;
using MouseComboDevice360King.HelpBase;
using MouseComboDevice360King.MvvM.VM;
using Xunit;

// input goes to the user32 stand-in (stubs/user32), which keeps the cursor and logs each call to the file in USER32_STUB_LOG
[Collection("user32")]
public class ScriptEngineTests
{
    // the stand-in reads the native environment, which Environment.SetEnvironmentVariable does not change on Linux
    [DllImport("libc")]
    private static extern int setenv(string name, string value, int overwrite);

    private static string[] InputLog(Action action)
    {
        string log = Path.GetTempFileName();
        setenv("USER32_STUB_LOG", log, 1);
        action();
        return File.ReadAllLines(log);
    }

    [Fact]
    public void Macro_MovesClicksWheelsAndWaits_InOrder()
    {
        string[] macro =
        {
            "鼠标移动到：100,200", "鼠标左键按下：0,0", "ms30", "鼠标左键抬起：0,0",
            "鼠标右键按下：300,400", "鼠标右键抬起：300,400",
            "键盘左Ctrl键按下：0xA2", "鼠标中键按下：0,0", "鼠标中键抬起：0,0",
            "鼠标左键按下：0,0", "ms15", "鼠标左键抬起：0,0", "ms15", "鼠标左键按下：0,0", "ms15", "鼠标左键抬起：0,0",
            "鼠标滚轮垂直向下滚动：-120", "鼠标滚轮垂直向上滚动：120", "鼠标滚轮水平向右滚动：-120", "鼠标滚轮水平向左滚动：120",
        };
        var watch = Stopwatch.StartNew();
        var log = InputLog(() => { foreach (var line in macro) MouseScriptHelpBase.SetMouseMacro(line); });
        Assert.True(watch.ElapsedMilliseconds >= 75);
        Assert.Equal(new[]
        {
            "move 100,200", "left down 100,200", "left up 100,200",
            "move 300,400", "right down 300,400", "move 300,400", "right up 300,400",
            "key 0xA2 down 300,400", "middle down 300,400", "middle up 300,400", "key 0xA2 up 300,400",
            "left down 300,400", "left up 300,400", "left down 300,400", "left up 300,400",
            "wheel -120 300,400", "wheel 120 300,400", "hwheel 120 300,400", "hwheel -120 300,400",
        }, log);
    }

    [Fact]
    public void Recording_WithoutMoves_ReplaysClicksWhereTheyWere()
    {
        string file = Path.GetTempFileName();
        MouseRecorderHelpBase.StartRecording(file, new _2MouseRecordingModel { CheckBoxClick = true, CheckRollerSliding = true });
        foreach (var line in new[] { "鼠标移动到：30,40", "鼠标右键按下：0,0", "鼠标右键抬起：0,0", "鼠标滚轮水平向右滚动：-120", "鼠标移动到：1,1" })
        {
            MouseScriptHelpBase.SetMouseMacro(line);
        }
        MouseRecorderHelpBase.StopRecording();
        Assert.Equal(new[] { "鼠标右键按下：30,40", "鼠标右键抬起：30,40", "鼠标滚轮水平向右滚动：-120" }, File.ReadAllLines(file));

        var log = InputLog(() => MouseRecorderHelpBase.ReplayMouseScript(file, () => true));
        Assert.Equal(new[] { "move 30,40", "right down 30,40", "move 30,40", "right up 30,40", "hwheel 120 30,40" }, log);
    }

    [Fact]
    public void Replay_StoppedDuringALine_PlaysNoFurtherLine()
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, new[] { "鼠标移动到：5,6", "鼠标左键按下：0,0", "鼠标左键抬起：0,0" });
        bool isLayBack = true;
        // the page's stop clears the flag while the first line plays
        var log = InputLog(() => MouseRecorderHelpBase.ReplayMouseScript(file, () => { bool on = isLayBack; isLayBack = false; return on; }));
        Assert.Equal(new[] { "move 5,6" }, log);
    }

    [Fact]
    public void UnknownOrBrokenLine_ChangesNothing()
    {
        var log = InputLog(() =>
        {
            foreach (var line in new[] { "鼠标左键单击：5,5", "鼠标移动到：,", "ms", "", null })
            {
                MouseScriptHelpBase.SetMouseMacro(line);
            }
        });
        Assert.Empty(log);
    }
}
