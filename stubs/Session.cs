// Stands in for Windows Installer, the host that loads the custom actions and hands them a Session;
// it is not on these machines. Only the members that src/ calls are here.
using System;
using System.Collections.Generic;

namespace Microsoft.Deployment.WindowsInstaller
{
    public enum ActionResult { Success, UserExit }

    public class CustomActionAttribute : Attribute { }

    public class Session
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        public string this[string property]
        {
            get { properties.TryGetValue(property, out string value); return value; }
            set { properties[property] = value; }
        }

        public void Log(string msg)
        {
            Console.WriteLine(msg);
        }
    }
}
