/*
 * Run at install time with two boolean arguments, it loads the shared AppConfig.xml under the
 * common application data folder, or starts from defaults when the file is absent. It then writes
 * the startup and update flags, resets the application count to zero and saves the file. Last, it
 * adds or removes the IxtelinCortex entry in the machine-wide Run registry key.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace Ixtelin.Evnelia.InstallPackage
{
    class Program
    {
        static void Main(string[] args)
        {
            // With no arguments, nothing is read or written.
            if (args.Length == 0)
            {
                return;
            }

            try
            {
                // parse parameter.
                bool startWithWindows = bool.Parse(args[0]);
                // A missing second argument, or text other than true or false, throws here; the
                // empty catch swallows it before any file or registry change.
                bool isUpdated = bool.Parse(args[1]);

                // get config path.
                string configPath =  String.Format(@"{0}\Razer\IxtelinCortex\AppConfig.xml", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

                AppConfig config;

                // deserialize app config.
                if (File.Exists(configPath))
                {
                    // Loading the existing file keeps fields this step does not set, such as
                    // AutoSignIn and UserAccount.
                    config = XmlHelper.DeserializeFromFile<AppConfig>(configPath);
                }
                else
                {
                    config = new AppConfig();
                }

                // update config.
                config.StartWithWindows = startWithWindows;

                if (config.StartWithWindows)
                {
                    config.MinimizeToSystemTray = config.MinimizeToSystemTray;
                }
                else
                {
                    // In this branch startWithWindows is false, so tray minimizing is switched off
                    // along with startup; when it is true, the stored choice is kept.
                    config.MinimizeToSystemTray = startWithWindows;
                }

                config.IsUpdated = isUpdated;

                // when we install, appcount is 0
                config.TotalApplicationCount = 0;

                // write the config to xml.
                XmlHelper.Serialize(configPath, config);

                // add or remove startup.
                StartWithWindows(startWithWindows);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns true when the Run value was written or removed, and false on any registry error;
        /// the key is disposed either way.
        /// </summary>
        private static bool StartWithWindows(bool started)
        {
            RegistryKey key = null;

            try
            {
                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                if (null == key)
                {
                    key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }

                string valueName = @"IxtelinCortex";

                if (started)
                {
                    // BaseDirectory ends with a separator, so C:\App\ gives
                    // "C:\App\IxtelinCortex.exe -autorun".
                    string path = String.Format(@"{0}IxtelinCortex.exe -autorun", AppDomain.CurrentDomain.BaseDirectory);

                    key.SetValue(valueName, path);
                }
                else
                {
                    // DeleteValue throws if the value does not exist, which lands in the catch and
                    // returns false.
                    key.DeleteValue(valueName);
                }

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (null != key)
                {
                    key.Dispose();
                }
            }
        }
    }
}
