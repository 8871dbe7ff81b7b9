using System.Drawing;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;

namespace _obreto.Helpers
{
    public class ScreenResolutionHelper
    {
        // Constructor
        public ScreenResolutionHelper()
        {
        }

        public static int GetWindowsScaling()
        {
            const int windowsDefaultDpi = 96;

            // Get the physical bounds of the primary screen
            System.Drawing.Rectangle screenBounds = Screen.PrimaryScreen.Bounds;

            return (int)(windowsDefaultDpi * screenBounds.Height / SystemParameters.PrimaryScreenHeight);
        }
    }
}
