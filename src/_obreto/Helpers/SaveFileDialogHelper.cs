using Microsoft.Win32;
using System.IO;
using System.Security.Principal;
using System.Windows;
using System.Windows.Forms;

namespace _obreto.Helpers
{
    public class SaveFileDialogHelper
    {
        /// <summary>
        /// Displays Save File Dialog with filename included to user
        /// </summary>
        public static string GetFilePathWithName(string filter, string title, string defaultExt, bool isAddExtension, string fileDefaultName)
        {
            string filePath = string.Empty;
            using (var saveFileDialog = new System.Windows.Forms.SaveFileDialog())
            {
                saveFileDialog.Filter = filter;
                saveFileDialog.Title = title;
                saveFileDialog.DefaultExt = defaultExt;
                saveFileDialog.AddExtension = isAddExtension;
                saveFileDialog.FileName = fileDefaultName;

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    filePath = saveFileDialog.FileName;
                }
            }

            return filePath;
        }
    }
}
