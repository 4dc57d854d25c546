using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CyreLix
{
    class LogoHelper
    {
        /// <summary>
        /// Show the product logo: the one shipped in DATA beside the setup, else the installed one
        /// (when started from the application folder), else the copy made for the shortcuts.
        /// </summary>
        public void BindLogo(Image imgLogo)
        {
            // A data folder shipped beside the setup comes first, then a copy in the startup
            // folder, then the shortcut icon copy. The first file that exists wins. If none
            // exists, the image is left unchanged.
            string sBaseDir = AppDomain.CurrentDomain.BaseDirectory;
            // The leading backslash is trimmed because Path.Combine drops the base folder when its
            // second part is rooted.
            string sLogoRelativePath = CommonData.LOGOPATH.TrimStart('\\');
            string[] logoPaths = new string[]
            {
                Path.Combine(sBaseDir, CommonData.APPLICATIONDATAPATH + sLogoRelativePath),
                Path.Combine(sBaseDir, sLogoRelativePath),
                Path.Combine(CommonData.COMMUSRLOGOPATH, Path.GetFileName(sLogoRelativePath))
            };

            string sLogoPath = logoPaths.FirstOrDefault(File.Exists);
            if (sLogoPath == null)
            {
                return;
            }

            try
            {
                // Loaded at once so the file is not held (the removal deletes it); an icon shows its largest image
                BitmapDecoder decoder = BitmapDecoder.Create(new Uri(sLogoPath), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                // Frames are ordered by width so a multi-size icon shows its largest image. A file
                // with no frames throws here, and the catch clears the image.
                imgLogo.Source = decoder.Frames.OrderByDescending(frame => frame.PixelWidth).First();
            }
            catch (Exception)
            {
                imgLogo.Source = null;
            }
        }
    }
}
