/*
 * Prepares the WPF application in its constructor, before the startup window opens. It installs a
 * handler that turns every unhandled UI-thread exception into an error message box and keeps the
 * application running. It then checks the configuration version, points the native library search
 * path at a folder read from the registry, and upgrades user settings from a previous version when
 * a stored flag asks for it. An outdated or unreadable configuration version shows a message and
 * requests shutdown.
 */
namespace PaymentServiceTransactionTransfer
{
    using Torderel.Unternehmen.PaymentProvider;
    using Torderel.Unternehmen.PaymentProvider.Common;
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;

    /// <summary>
    /// Interaktionslogik für "App.xaml"
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// A new instance of the <see cref="App"/> class.
        /// </summary>
        public App()
            : base()
        {
            // Builds one line per exception in the InnerException chain, outermost first, for
            // example "-> InvalidOperationException(message)", then a location section from the
            // outermost stack trace.
            this.DispatcherUnhandledException += (sender, e) => 
            {
                StringBuilder des = new StringBuilder("Error(s):\n");
                for (Exception ex = e.Exception; ex != null; ex = ex.InnerException)
                {
                    des.Append("-> ");
                    des.Append(ex.GetType().Name);
                    des.Append("(");
                    des.Append(ex.Message);
                    des.AppendLine(")");
                }
                des.AppendLine("\n Location:");
                // A trace longer than 512 characters is cut to its first 512 followed by " ...";
                // for example, a 2000-character trace shows 512 characters. A shorter trace is
                // shown whole.
                des.Append(e.Exception.StackTrace.Length > 512 ? e.Exception.StackTrace.Substring(0, 512) + " ..." : e.Exception.StackTrace);

                MessageBox.Show(des.ToString(), Assembly.GetEntryAssembly().FullName, MessageBoxButton.OK, MessageBoxImage.Error);
                // Marking the exception handled stops WPF from terminating the application after
                // the message box closes.
                e.Handled = true;
            };

            // Set path to SIPA, where BEDI WS client is located
            App.CheckConfigFileVersion();
            // Shutdown requested by a failed version check does not end the constructor, so the
            // DLL path and the settings upgrade still run afterwards.
            App.GetSipaDirectory();
            // Copy last all user settings
            App.UpdateSettings();
        }

        private static void CheckForDotNet45OrHigher()
        {
            using (Microsoft.Win32.RegistryKey ndpKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                if (ndpKey == null || ndpKey.GetValue("Release") == null)
                {
                    MessageBox.Show("Der TORDEREL E-Zahlungstransfer benötigt mindestens .Net Framework Version 4.5. Installieren Sie .Net Framework 4.5 oder höher und starten Sie den TORDEREL E-Zahlungstransfer erneut.", "Kein .Net 4.5 oder höher installiert", MessageBoxButton.OK, MessageBoxImage.Stop);
                    App.Current.Shutdown();
                }
            }
        }

        /// <summary>
        /// Checks the version of the configuration.
        /// </summary>
        private static void CheckConfigFileVersion()
        {
            try
            {
                // Any exception while reading this setting takes the same path as a version below
                // the minimum: message box, then shutdown.
                Int32 version = Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.ConfigVersion;
                if (version < 12000)
                {
                    App.HandleConfigFileVersionError();
                }
            }
            catch (Exception)
            {
                App.HandleConfigFileVersionError();
            }
        }

        /// <summary>
        /// Updates all application settings.
        /// </summary>
        private static void UpdateSettings()
        {
            // Acts as a one-time switch. It is set to false and saved after upgrading, so the copy
            // from previous settings repeats only until that save has succeeded.
            if (global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.UpdateUserSettings)
            {
                // Upgrade copies user-scoped values from the previous application version's
                // settings, which is standard ApplicationSettingsBase behaviour. The second
                // settings class is saved on its own here because the Save at the end only writes
                // the first class.
                global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Upgrade();
                global::Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Upgrade();
                global::Torderel.Unternehmen.PaymentProvider.PayPal.Properties.Settings.Default.Save();
                global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.UpdateUserSettings = false;
                // Each upgrade switches the upload dialog back on, whatever the user had chosen
                // before.
                global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.ShowUploadDialog = true;
                global::Torderel.Unternehmen.PaymentProvider.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Reads the SIPA path from the registry.
        /// </summary>
        /// <remarks>
        /// We have to define the path to sipa, where the other dlls are located.
        /// Otherwise the dlls will not be found.
        /// </remarks>
        private static void GetSipaDirectory()
        {
            string sipaPath = null;
            // On a 64-bit system the value is read from the Wow6432Node branch of the 32-bit
            // registry view. A missing key or value yields null and leaves the native search path
            // untouched.
            if (Environment.Is64BitOperatingSystem)
            {
                sipaPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\TORDEREL Sipa compact", "ProgKey", null);
            }
            else
            {
                sipaPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\TORDEREL Sipa compact", "ProgKey", null);
            }

            if (sipaPath != null)
            {
                // Adds the folder to this process's search order for native DLLs loaded
                // afterwards. The boolean result is not inspected.
                SetDllDirectory(sipaPath);
            }
        }

        /// <summary>
        /// Informs user about the wrong configuration file 
        /// and exits the application.
        /// </summary>
        private static void HandleConfigFileVersionError()
        {
             MessageBox.Show("Die installierte Konfigurationsdatei wird von dieser Version des E-Zahlungstransfer nicht mehr unterstützt. Bitte deinstallieren Sie diese Version. Bitte stellen Sie dabei sicher, dass alle Dateien aus dem Installationsverzeichnis entfernt wurden. Anschließend installieren Sie bitte die aktuelle Version des E-Zahlungstransfer.", "Falsche Konfigurationsdatei", MessageBoxButton.OK, MessageBoxImage.Error);
            // Shutdown only requests exit from the dispatcher, so the caller's remaining
            // statements still run after it returns.
            App.Current.Shutdown();
        }

        /// <summary>
        /// Wrapper for the SetDllDirectory kernel call.
        /// </summary>
        /// <param name="lpPathName">Path to the assemblies to load.</param>
        /// <returns>True, if the kernel could set the path, otherwise false.</returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool SetDllDirectory(string lpPathName);
    }
}
