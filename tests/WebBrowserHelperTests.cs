using System;
using System.IO;
using _obreto.Helpers;
using _obreto.ViewModels;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    // Both tests set the static export path, so they stay in one class and never run at once.
    public class WebBrowserHelperTests
    {
        private const string EmulationKey = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
        private const string FeatureControlKey = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\";
        private const string ExportFolderKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\C:";

        [Fact]
        public void PreparesBrowserSettings_AndTrustsTheExportFolder()
        {
            // The key exists but has no value for this host, so the first-run branch runs.
            Registry.CurrentUser.CreateSubKey(EmulationKey).Dispose();
            SelectedCaseViewModel.PstFileExportPath = @"C:\Cases\Exports";
            try
            {
                WebBrowserHelper.EnsureBrowserEmulationEnabled();
                WebBrowserHelper.SetInternetExplorerPdfSettings();
                WebBrowserHelper.SetInternetExplorerDownloadSettings();
                WebBrowserHelper.AddLocalFilePathAsTrustedSite();

                var appName = Path.GetFileName(AppDomain.CurrentDomain.FriendlyName);
                // DWord values come back as boxed ints, so they compare to 11000, not to a string.
                Assert.Equal(11000, Registry.GetValue(@"HKEY_CURRENT_USER\" + EmulationKey, appName, null));
                Assert.Equal(0, Registry.GetValue(@"HKEY_CURRENT_USER\" + FeatureControlKey + "FEATURE_ZONE_ELEVATION", appName, null));
                Assert.Equal(1, Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer", "Save_File", null));
                Assert.Equal(0, Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Download", "Check_Associations", null));
                // The backslashes in the export path became nested subkeys under "ZoneMap\C:".
                using (var key = Registry.CurrentUser.OpenSubKey(ExportFolderKey + @"\Cases\Exports"))
                {
                    Assert.Equal(2, key.GetValue("file"));
                }
            }
            finally
            {
                // Deleting the whole emulation key lets the next run take the first-run branch
                // again.
                Registry.CurrentUser.DeleteSubKeyTree(EmulationKey, false);
                Registry.CurrentUser.DeleteSubKeyTree(FeatureControlKey + "FEATURE_ZONE_ELEVATION", false);
                Registry.CurrentUser.DeleteSubKeyTree(FeatureControlKey + "FEATURE_GPU_RENDERING", false);
                // Removing "ZoneMap\C:" drops the whole subkey chain built from the export path.
                Registry.CurrentUser.DeleteSubKeyTree(ExportFolderKey, false);
                // The static path is reset so it does not leak into other tests.
                SelectedCaseViewModel.PstFileExportPath = null;
            }
        }

        [Fact]
        public void AddLocalFilePathAsTrustedSite_WithoutExportPath_LogsTheError()
        {
            // The logger is expected to append to error.log in the base directory, each line
            // starting with the date.
            var logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "error.log");
            // File.Delete does not throw when the file is missing, and deleting first means the
            // file holds only this test's entry.
            File.Delete(logFile);
            // With a null path, CreateSubKey throws inside the try, so the error is logged.
            SelectedCaseViewModel.PstFileExportPath = null;

            WebBrowserHelper.AddLocalFilePathAsTrustedSite();

            var line = File.ReadAllText(logFile);
            Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), line);
            Assert.Contains("An error occured while showing the exported PDF", line);
        }
    }
}
