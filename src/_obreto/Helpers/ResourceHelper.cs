using System;
using System.IO;
using System.Windows;
using System.Windows.Resources;

namespace _obreto.Helpers
{
    public static class ResourceHelper
    {
        public static Stream GetStream(string path)
        {
            Stream returnStream = Stream.Null;

            try
            {
                var streamResourceInfo = Application.GetResourceStream(new Uri(path, UriKind.Relative));
                if (streamResourceInfo != null)
                {
                    returnStream = streamResourceInfo.Stream;
                }
            }
            catch (Exception e)
            {
                Logger.Error("Couldn't load image. " + e.ToString());
            }

            return returnStream;
        }
    }
}
