/*
 * Windows Installer custom actions that locate the BeamNG.drive mods folder from the current
 * user's registry and remove older mod archives from it. getBeamNGPath reads the install root, the
 * version and an optional user path override. If the game is missing, it cancels the install;
 * otherwise it stores the derived folder in the BeamNGModsPath session property, which deleteFiles
 * reads, so getBeamNGPath has to run first.
 */
using System;
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using System.IO;

namespace AI_Custom_Action
{
    public class CustomActions
    {
        [CustomAction]
        public static ActionResult deleteFiles(Session session)
        {
            string mods = session["BeamNGModsPath"];
            if (mods != null)
            {
                string[] files =
                {
                    @"\green_derby.zip",
                    @"\repo\green_derby.zip",
                    @"\demo_green_derby - Copy.zip",
                    @"\repo\demo_green_derby - Copy.zip",
                    @"\demo_green_derby.zip",
                    @"\repo\demo_green_derby.zip"
                };
                foreach (string file in files)
                {
                    try
                    {
                        // Each name is appended directly to the mods folder, which is why every
                        // entry starts with a backslash. An IOException is only logged, so one
                        // locked file does not stop the other deletions.
                        if (File.Exists(mods + file))
                        {
                            File.Delete(mods + file);
                            session.Log("Deleted old file " + file);
                        }
                    }
                    catch (IOException e)
                    {
                        session.Log(e.Message);
                    }
                }
            }

            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult getBeamNGPath(Session session)
        {
            session.Log("Get BeamNG Path");
            // GetValue returns the default 0 when the key exists but the value does not, and null
            // when the key itself is absent, so both cases are checked below.
            object install = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\BeamNG\BeamNG.drive", "rootpath", 0);
            object version = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\BeamNG\BeamNG.drive", "version", 0);
            object userpath = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\BeamNG\BeamNG.drive", "userpath_override", 0);
            if ((install is int && (int)install == 0) || install == null || !Version.TryParse(version.ToString(), out Version v))
            {
                MessageBox.Show("You must install BeamNG.drive before you can continue.", "Required Program Not Found");
                return ActionResult.UserExit;
            }
            else
            {
                string path = "BeamNG.drive";

                if ((userpath is int && (int)userpath == 0) || userpath == null)
                {
                    // Without an override, "BeamNG.drive" is appended to the current
                    // BeamNGModsPath value.
                    path = session["BeamNGModsPath"] + path;
                }
                else
                {
                    path = userpath.ToString();
                }

                // Only major and minor are kept: version "0.30.6" with override "C:\Beam" gives
                // "C:\Beam\0.30\mods".
                session["BeamNGModsPath"] = path + @"\" + v.Major + "." + v.Minor + @"\mods";

                return ActionResult.Success;
            }
        }
    }
}
