using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using System.Windows;

namespace _obreto.Helpers
{
    public class RegistryHelper
    {

        // Constructor
        public RegistryHelper()
        {
        }

        private static readonly string Unique = "OrzAnvPniVydhdy";

        #region Static Methods
        static string Encrypt(string clearText)
        {

            // Declare a UTF8Encoding object so we may use the GetByte
            // method to transform the passphrase into a byte array.
            byte[] keyBytes = Encoding.UTF8.GetBytes(Unique.PadRight(32));

            using (Aes encryptor = Aes.Create())
            {
                encryptor.Key = keyBytes;
                encryptor.IV = new byte[16];
                using (ICryptoTransform cryptoTransform = encryptor.CreateEncryptor(encryptor.Key, encryptor.IV))
                using (MemoryStream memStream = new MemoryStream())
                {
                    using (CryptoStream cryStream = new CryptoStream(memStream, cryptoTransform, CryptoStreamMode.Write))
                    using (StreamWriter sw = new StreamWriter(cryStream))
                    {
                        sw.Write(clearText);
                    }

                    return System.Convert.ToBase64String(memStream.ToArray());
                }
            }
        }

        static string Decrypt(string cipherText)
        {
            // Declare a UTF8Encoding object so we may use the GetByte
            // method to transform the passphrase into a byte array.
            byte[] keyBytes = Encoding.UTF8.GetBytes(Unique.PadRight(32));

            using (Aes encryptor = Aes.Create())
            {
                encryptor.Key = keyBytes;
                encryptor.IV = new byte[16];
                using (ICryptoTransform cryptoTransform = encryptor.CreateDecryptor(encryptor.Key, encryptor.IV))
                using (MemoryStream memStream = new MemoryStream(System.Convert.FromBase64String(cipherText)))
                using (CryptoStream cryStream = new CryptoStream(memStream, cryptoTransform, CryptoStreamMode.Read))
                using (StreamReader sr = new StreamReader(cryStream))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Encrypts and saves the search term and option(s) to registry
        /// </summary>
        public static void SaveToRegistry(string registryPath, string stringValue, bool boolValue)
        {
            using (var rk = Registry.CurrentUser.CreateSubKey(registryPath))
            {
                if (rk != null)
                {
                    // Encrypt values so they can't be changed via Regedit
                    var encryptedStringValue = Encrypt(stringValue);
                    var encryptedBoolString = Encrypt(boolValue.ToString());

                    // Set value in registry
                    rk.SetValue("SearchValue", encryptedStringValue);

                    // State of Yes or No
                    rk.SetValue("IsMatch", encryptedBoolString);
                }
            }
        }

        /// <summary>
        /// Retrieves and decrypts the search term and option(s) from registry
        /// </summary>
        public static Tuple<string, bool> GetFromRegistry(string registryPath)
        {
            using (var rk = Registry.CurrentUser.OpenSubKey(registryPath))
            {
                if (rk != null)
                {
                    var searchValue = rk.GetValue("SearchValue") ?? string.Empty;
                    var searchValueString = searchValue.ToString();

                    var isMatch = rk.GetValue("IsMatch") ?? string.Empty;
                    var isMatchString = isMatch.ToString();

                    if (!string.IsNullOrEmpty(searchValueString) && !string.IsNullOrEmpty(isMatchString))
                    {
                        var decryptedSearchString = Decrypt(searchValueString);
                        var decryptedMatchBool = bool.Parse(Decrypt(isMatchString));

                        return Tuple.Create(decryptedSearchString, decryptedMatchBool);
                    }
                }
            }

            return null;
        }
        #endregion
    }
}
