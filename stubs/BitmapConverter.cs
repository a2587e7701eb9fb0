// A small stand-in written for this project for BitmapConverter from OpenCvSharp4.Extensions,
// which is not served here. It hands on to the served OpenCvSharp4 only.
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace OpenCvSharp.Extensions
{
    /// <summary>
    /// Converts System.Drawing bitmaps to OpenCV matrices.
    /// </summary>
    public static class BitmapConverter
    {
        /// <summary>
        /// Copies the bitmap's pixels, as 32-bit ARGB (B, G, R, A bytes), into a new four-channel Mat.
        /// </summary>
        public static Mat ToMat(this Bitmap src)
        {
            var mat = new Mat(src.Height, src.Width, MatType.CV_8UC4);
            BitmapData data = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                // The two strides may differ, so copy row by row through one row buffer.
                var row = new byte[src.Width * 4];
                for (int y = 0; y < src.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                    Marshal.Copy(row, 0, mat.Ptr(y), row.Length);
                }
            }
            finally
            {
                src.UnlockBits(data);
            }
            return mat;
        }
    }
}
