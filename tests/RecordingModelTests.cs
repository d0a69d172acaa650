using System.IO;
using MouseComboDevice360King;
using MouseComboDevice360King.MvvM.VM;
using Xunit;

public class RecordingModelTests
{
    // each line as MouseMacroWindow / MouseMovedToSetWindow / MouseTimeToSetWindow write it, with the Action and Values they show
    [Theory]
    [InlineData("ms30", "等待毫秒", "30毫秒")]
    [InlineData("鼠标移动到：100,200", "鼠标移动到", "X:100,Y:200")]
    [InlineData("鼠标右键抬起：0,0", "鼠标右键抬起", "X:0,Y:0")]
    [InlineData("键盘右Win键按下：0x5C", "键盘右Win键按下", "-,-")]
    [InlineData("键盘A键抬起：44", "键盘A键抬起", "-,-")]
    [InlineData("快捷按键Win+D(显示桌面)：0x5B,47", "快捷按键Win+D(显示桌面)", "-,-")]
    [InlineData("鼠标滚轮水平向左滚动：120", "鼠标滚轮滚动", "滚轮水平向左滚动")]
    [InlineData("启动程序a,b.exe,C:/Apps/a,b.exe", "启动程序a,b.exe", "C:/Apps/a,b.exe")]
    [InlineData("关闭程序notepad.exe,C:/Windows/notepad.exe", "关闭程序notepad.exe", "C:/Windows/notepad.exe")]
    [InlineData("打开网站,https://example.com/?a=1,2", "打开网站", "https://example.com/?a=1,2")]
    [InlineData("打开文件,C:/a.txt", "打开文件", "C:/a.txt")]
    [InlineData("电脑任务休眠,休眠", "电脑任务休眠", "休眠")]
    public void FromLine_GivesWhatTheEditorBuilt(string line, string action, string values)
    {
        var m = _2MouseRecordingDetailedModel.FromLine(line);
        Assert.Equal(action, m.Action);
        Assert.Equal(values, m.Values);
        Assert.Equal(line, m.Content);
    }

    [Fact]
    public void SetFilePath_RenamesFileAndUpdatesModel()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        string oldPath = Path.Combine(dir, "a.qfwjb"), newPath = Path.Combine(dir, "b.qfwjb");
        File.WriteAllText(oldPath, "ms30");
        var m = new _2MouseRecordingFileModel { FilePath = oldPath, FileName = "a.qfwjb" };
        m.SetFilePath(newPath);
        Assert.False(File.Exists(oldPath));
        Assert.Equal("ms30", File.ReadAllText(newPath));
        Assert.Equal(newPath, m.FilePath);
        Assert.Equal("b.qfwjb", m.FileName);
        Assert.Equal(FileHelpBase.GetFileHash(newPath), m.HaseCodes);
    }

    [Fact]
    public void SetFilePath_OntoExistingFile_LeavesBothFilesAndModel()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        string oldPath = Path.Combine(dir, "a.qfwjb"), newPath = Path.Combine(dir, "b.qfwjb");
        File.WriteAllText(oldPath, "ms30");
        File.WriteAllText(newPath, "ms15");
        var m = new _2MouseRecordingFileModel { FilePath = oldPath, FileName = "a.qfwjb" };
        Assert.ThrowsAny<IOException>(() => m.SetFilePath(newPath));
        Assert.Equal("ms15", File.ReadAllText(newPath));
        Assert.Equal(oldPath, m.FilePath);
        Assert.Equal("a.qfwjb", m.FileName);
    }
}
