/*
 * Runs the custom actions against the real current-user registry and a temporary folder, checking
 * the mods path they compute, the warning window they raise when the game is missing, and which
 * archives they delete. The registry key and folder are cleared both before and after each test.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AI_Custom_Action;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Xunit;

public class CustomActionsTests : IDisposable
{
    const string Key = @"HKEY_CURRENT_USER\SOFTWARE\BeamNG\BeamNG.drive";
    /// <summary>
    /// A random name under the temp folder, so each test instance works in its own directory.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    readonly Session session = new Session();

    // A key left from trying the start would hide the no-key branch, so each test begins without one.
    public CustomActionsTests() => Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\BeamNG\BeamNG.drive", false);

    public void Dispose()
    {
        Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\BeamNG\BeamNG.drive", false);
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    [Theory]
    [InlineData(null, @"C:\Local\BeamNG.drive\0.32\mods")]
    [InlineData(@"D:\BeamNG", @"D:\BeamNG\0.32\mods")]
    public void GetBeamNGPathFindsTheModsFolder(string userpath, string mods)
    {
        Registry.SetValue(Key, "rootpath", "/opt/BeamNG.drive");
        Registry.SetValue(Key, "version", "0.32.5.0");
        if (userpath != null) Registry.SetValue(Key, "userpath_override", userpath);
        session["BeamNGModsPath"] = @"C:\Local\";
        Assert.Equal(ActionResult.Success, CustomActions.getBeamNGPath(session));
        Assert.Equal(mods, session["BeamNGModsPath"]);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("/opt/BeamNG.drive")]
    public void GetBeamNGPathWithoutTheGameWarnsAndExits(string rootpath)
    {
        if (rootpath != null) Registry.SetValue(Key, "rootpath", rootpath);
        string title = null;
        Timer timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            // The window may not be open yet, so the timer keeps ticking until it is, then closes
            // it so the call can return.
            if (Application.OpenForms.Count == 0) return;
            timer.Stop();
            title = Application.OpenForms[0].Text;
            Application.OpenForms[0].Close();
        };
        timer.Start();
        // A marker value, so the test can tell the property was left alone.
        session["BeamNGModsPath"] = "unchanged";
        Assert.Equal(ActionResult.UserExit, CustomActions.getBeamNGPath(session));
        Assert.Equal("unchanged", session["BeamNGModsPath"]);
        Assert.Equal("Required Program Not Found", title);
    }

    [Fact]
    public void DeleteFilesRemovesOnlyTheListedArchives()
    {
        Directory.CreateDirectory(dir + "/repo");
        string[] files = { "/green_derby.zip", "/repo/demo_green_derby.zip", "/other.zip" };
        foreach (string file in files) File.WriteAllText(dir + file, "");
        session["BeamNGModsPath"] = dir;
        Assert.Equal(ActionResult.Success, CustomActions.deleteFiles(session));
        Assert.False(File.Exists(dir + files[0]) || File.Exists(dir + files[1]));
        // other.zip is in the same folder but is not a listed name, so it must remain.
        Assert.True(File.Exists(dir + files[2]));
    }
}
