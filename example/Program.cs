// Does Windows Installer's part: hands the custom actions a Session, as the setup would, and calls them.
using System;
using AI_Custom_Action;
using Microsoft.Deployment.WindowsInstaller;

class Program
{
    [STAThread]
    static int Main()
    {
        Session session = new Session();
        session["BeamNGModsPath"] = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\";
        ActionResult result = CustomActions.getBeamNGPath(session);
        if (result == ActionResult.Success)
        {
            result = CustomActions.deleteFiles(session);
        }
        Console.WriteLine(result + " " + session["BeamNGModsPath"]);
        return result == ActionResult.Success ? 0 : 1;
    }
}
