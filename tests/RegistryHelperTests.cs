using System;
using _obreto.Helpers;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    public class RegistryHelperTests : IDisposable
    {
        private const string TestKey = @"Software\SecurityTests";

        public void Dispose()
        {
            // Passing false avoids a throw when a test never created the key.
            Registry.CurrentUser.DeleteSubKeyTree(TestKey, false);
        }

        [Fact]
        public void SaveToRegistry_KeepsValuesEncrypted_GetFromRegistryGivesThemBack()
        {
            var path = TestKey + @"\Search";

            RegistryHelper.SaveToRegistry(path, "invoice*", true);

            using (var key = Registry.CurrentUser.OpenSubKey(path))
            {
                // The stored values must differ from the plain text, so they are not saved
                // verbatim.
                Assert.NotEqual("invoice*", key.GetValue("SearchValue"));
                // "True" is how a bool prints, so this checks that the flag is not stored as plain
                // text either.
                Assert.NotEqual("True", key.GetValue("IsMatch"));
            }
            var saved = RegistryHelper.GetFromRegistry(path);
            Assert.Equal("invoice*", saved.Item1);
            Assert.True(saved.Item2);
        }

        [Fact]
        public void GetFromRegistry_KeyNeverSaved_GivesNull()
        {
            // A path that was never saved gives null, not a default tuple.
            Assert.Null(RegistryHelper.GetFromRegistry(TestKey + @"\Never"));
        }
    }
}
