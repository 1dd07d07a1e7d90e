using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// 画像変換
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// リソースの Bitmap を WPF の BitmapSource へ変換する(PNG 経由、凍結して返す)
        /// </summary>
        public static BitmapSource ConvertToBitmapSource(System.Drawing.Bitmap bmp)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Saving leaves the stream position at the end, so it is reset before decoding.
                bmp.Save(ms, ImageFormat.Png);
                ms.Position = 0;
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                // OnLoad decodes the whole image at EndInit. This matters because the stream is
                // disposed when the using block ends.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.StreamSource = ms;
                bi.EndInit();
                // A frozen image can be used from threads other than the one that made it.
                bi.Freeze();
                return bi;
            }
        }
    }
}
