namespace _obreto.ViewModels
{
    public class SelectedCaseViewModel
    {
        /// <summary>
        /// Export folder of the selected case, set by the application.
        /// </summary>
        public static string PstFileExportPath { get; set; }
    }
}
