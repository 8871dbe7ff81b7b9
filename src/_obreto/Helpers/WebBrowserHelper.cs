using System;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using _obreto.ViewModels;

namespace _obreto.Helpers
{
    public static class WebBrowserHelper
    {
        /// <summary>
        /// Ensure WPF Browser controls render at native IE rendering version instead of IE7 default mode
        /// See https://support.microsoft.com/en-us/help/311061/how-to-use-registry-key-settings-to-control-browser-emulation-in-intern
        /// </summary>
        public static void EnsureBrowserEmulationEnabled()
        {
            try
            {
                var uninstall = false;
                // The value is keyed by the executable's file name, so each host process,
                // including a test runner, gets its own entry.
                var appName = Path.GetFileName(AppDomain.CurrentDomain.FriendlyName);
                // CreateSubKey opens the key or creates it, so it exists even on the first run.
                var featureKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION");
                try
                {
                    if (!uninstall)
                    {
                        var value = featureKey.GetValue(appName);
                        // All three values are written only when this executable has no emulation
                        // value yet, so an existing value is never overwritten.
                        if (value == null)
                        {
                            Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_ZONE_ELEVATION", appName, 0, RegistryValueKind.DWord);
                            // The emulation value is the marker tested above; once it is written,
                            // later runs skip all three writes, including the GPU one after it.
                            featureKey.SetValue(appName, 11000, RegistryValueKind.DWord);
                            Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_GPU_RENDERING", appName, 0, RegistryValueKind.DWord);
                        }
                    }
                    else
                    {
                        featureKey.DeleteValue(appName);
                    }
                }
                finally
                {
                    // Disposal runs even when a write throws.
                    if (featureKey != null)
                        featureKey.Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ensure PDF documents open in IE and not default PDF viewer
        /// </summary>
        public static void SetInternetExplorerPdfSettings()
        {
            // Any registry failure here is swallowed, so startup carries on without these
            // settings.
            try
            {
                var registryKeyPath = @"Software\Microsoft\Internet Explorer";

                // Every value below is written on each call, whether or not it already exists.
                using (var registryKey = Registry.CurrentUser.CreateSubKey(registryKeyPath))
                {
                    if (registryKey != null)
                    {
                        registryKey.SetValue("EnableSaveAs_PDF", 1, RegistryValueKind.DWord);

                        registryKey.SetValue("EnableSaveAs_PDF", 0, RegistryValueKind.DWord);

                        registryKey.SetValue("FEATURE_WEBOC_DOCUMENT_ZOOM", 1, RegistryValueKind.DWord);

                        registryKey.SetValue("Save_File", 1, RegistryValueKind.DWord);

                        registryKey.SetValue("Save_File_SaveAs_Pdf", 0, RegistryValueKind.DWord);

                        registryKey.SetValue("FEATURE_BLOCK_LMZ_SCRIPT", 0, RegistryValueKind.DWord);

                        registryKey.SetValue("FEATURE_ENABLE_SCRIPT_PASTE_URLACTION_IF_PROMPT", 0, RegistryValueKind.DWord);

                        registryKey.SetValue("FEATURE_ACTIVEX_ACTIVATE_TYPELIB_REG", 0, RegistryValueKind.DWord);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("An error occured while setting Internet explorer PDF, DOC or XLSX exports. " + e.ToString());
            }
        }

        /// <summary>
        /// Ensure Internet Explorer doesn't prompt to save downloaded file
        /// </summary>
        public static void SetInternetExplorerDownloadSettings()
        {
            try
            {
                var registryKeyPath = @"Software\Microsoft\Internet Explorer\Download";

                // Same pattern as the PDF settings: open or create the key, then write the value.
                using (var registryKey = Registry.CurrentUser.CreateSubKey(registryKeyPath))
                {
                    if (registryKey != null)
                    {
                        registryKey.SetValue("Check_Associations", 0, RegistryValueKind.DWord);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("An error occured while setting Internet explorer downloads. " + e.ToString());
            }
        }

        /// <summary>
        /// Ensure Internet Explorer can access local file path
        /// </summary>
        public static void AddLocalFilePathAsTrustedSite()
        {
            // The export path becomes a chain of subkeys, so "C:\Cases\Exports" is stored as
            // ZoneMap\C:\Cases\Exports.
            var filePath = SelectedCaseViewModel.PstFileExportPath;

            try
            {
                var registryKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\";

                // A null export path makes CreateSubKey throw, and the error is logged.
                using (var registryKey = Registry.CurrentUser.CreateSubKey(registryKeyPath))
                {
                    if (registryKey != null)
                    {
                        // 2 is the Trusted sites zone, for the file protocol.
                        using (var zoneKey = registryKey.CreateSubKey(filePath))
                            zoneKey.SetValue("file", 2, RegistryValueKind.DWord);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("An error occured while showing the exported PDF, DOC or XLSX. " + e.ToString());
            }
        }
    }
}
