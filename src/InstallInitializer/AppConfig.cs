using System.Xml.Serialization;

namespace Ixtelin.Evnelia.InstallPackage
{
    public class AppConfig
    {
        // Is start with window.
        public bool StartWithWindows { get; set; }

        // Is minimize to system tray.
        public bool MinimizeToSystemTray { get; set; }

        // Is auto Updated
        public bool IsUpdated { get; set; }

        // Is auto sign in.
        public bool AutoSignIn { get; set; }

        // User account
        public string UserAccount { get; set; }

        // total application count
        public int TotalApplicationCount { get; set; }
            
        // Run times
        public int AppRunTimes { get; set; }

        // The constructor.
        public AppConfig()
        {
            // XmlSerializer runs this constructor before applying stored values, so IsUpdated
            // stays true only when the file has no element for it.
            IsUpdated = true;
            StartWithWindows = false;

            return;
        }
    }
}
