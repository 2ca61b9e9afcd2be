/*
 * Runs the installer program's entry point by reflection with two string arguments, then checks
 * its two outputs: the AppConfig XML file under the common application data folder and the
 * IxtelinCortex value under the machine Run key. The constructor clears both before every test,
 * RunMain starts the program, and ReadRunValue reads the registry result back. The tests cover a
 * fresh config, an existing config whose account fields must survive, the tray setting being kept,
 * and arguments that must be rejected.
 */
using Microsoft.Win32;
using System;
using System.IO;
using Xunit;

namespace Ixtelin.Evnelia.InstallPackage.Tests
{
    // The tests share the machine-wide config file and Run key, so they stay in one class and never run in parallel.
    public class ProgramTests
    {
        private const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        private static readonly string ConfigPath = String.Format(@"{0}\Razer\IxtelinCortex\AppConfig.xml", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

        // Each test starts with no config file and no Run value.
        public ProgramTests()
        {
            File.Delete(ConfigPath);

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RunKey, true))
            {
                // DeleteValue with false does not throw when the value is absent, and the null
                // check covers a missing Run key.
                key?.DeleteValue("IxtelinCortex", false);
            }
        }

        private static void RunMain(params string[] args)
        {
            // The args array is wrapped in an object array so it arrives as Main's single string[]
            // parameter instead of being spread out as separate parameters.
            typeof(AppConfig).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        private static object ReadRunValue()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RunKey))
            {
                // Null means either the key or the value is absent, and the tests treat both as
                // "no Run value".
                return key?.GetValue("IxtelinCortex");
            }
        }

        [Fact]
        public void TrueTrueWithoutConfigCreatesConfigAndAddsRunValue()
        {
            RunMain("true", "true");

            AppConfig config = XmlHelper.DeserializeFromFile<AppConfig>(ConfigPath);
            Assert.True(config.StartWithWindows);
            Assert.True(config.IsUpdated);
            // The count is 0 on a fresh config, and the next test shows that an existing 5 is also
            // reset to 0.
            Assert.Equal(0, config.TotalApplicationCount);

            // The exe folder is the base directory of the running program, here the test's.
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory + "IxtelinCortex.exe -autorun", ReadRunValue());
        }

        [Fact]
        public void FalseFalseUpdatesExistingConfigAndRemovesRunValue()
        {
            // The non-default values show which fields Main overwrites and which ones
            // (UserAccount, AutoSignIn, AppRunTimes) it keeps.
            XmlHelper.Serialize(ConfigPath, new AppConfig { UserAccount = "user@ixtelin.example", AutoSignIn = true, AppRunTimes = 7, MinimizeToSystemTray = true, StartWithWindows = true, TotalApplicationCount = 5 });
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RunKey))
            {
                key.SetValue("IxtelinCortex", "IxtelinCortex.exe -autorun");
            }

            RunMain("false", "false");

            AppConfig config = XmlHelper.DeserializeFromFile<AppConfig>(ConfigPath);
            Assert.False(config.StartWithWindows);
            // The tray setting is cleared with "false" arguments here, but
            // StartWithWindowsKeepsMinimizeToSystemTray shows it survives when the first argument
            // is "true".
            Assert.False(config.MinimizeToSystemTray);
            Assert.False(config.IsUpdated);
            Assert.Equal(0, config.TotalApplicationCount);
            Assert.Equal("user@ixtelin.example", config.UserAccount);
            Assert.True(config.AutoSignIn);
            Assert.Equal(7, config.AppRunTimes);
            Assert.Null(ReadRunValue());
        }

        [Fact]
        public void StartWithWindowsKeepsMinimizeToSystemTray()
        {
            XmlHelper.Serialize(ConfigPath, new AppConfig { MinimizeToSystemTray = true });

            RunMain("true", "false");

            Assert.True(XmlHelper.DeserializeFromFile<AppConfig>(ConfigPath).MinimizeToSystemTray);
        }

        [Fact]
        public void MissingOrBadArgumentsWriteNothing()
        {
            RunMain();
            // "yes" is not accepted as a boolean, so this call must write nothing, just like the
            // call with no arguments.
            RunMain("yes", "true");

            Assert.False(File.Exists(ConfigPath));
            Assert.Null(ReadRunValue());
        }
    }
}
