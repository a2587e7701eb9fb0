/*
 * Builds the save folders and timestamped PNG paths, renders WPF grids to bitmaps and writes them
 * as PNG files. Callers create the folders with CreateFolders, get a path from GetFullPath for one
 * of the three subfolder names, and pass a bitmap from GridToBitmap to either SaveImage overload.
 * The two-image overload joins both images side by side and hands the result to the single-image
 * overload to write.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// 保存フォルダと画像ファイルの操作
    /// </summary>
    public static class FileOperation
    {
        /// <summary>
        /// SaveFolderName と、その下の相手パーティ・自分パーティ・対戦結果のフォルダを作る
        /// </summary>
        public static void CreateFolders()
        {
            // The names come from the localized resources, so the folder names follow
            // Resources.Culture at the time of the call.
            string[] folderNames =
            {
                Properties.Resources.StringEnemyParty,
                Properties.Resources.StringMyParty,
                Properties.Resources.StringBattleResult,
            };
            // An empty SaveFolderName makes Path.Combine return the bare subfolder name, so the
            // folders land under the current directory; CreateDirectory does nothing for folders
            // that already exist.
            foreach (string folderName in folderNames)
            {
                // 親の SaveFolderName も一緒に作られる
                Directory.CreateDirectory(Path.Combine(Properties.Settings.Default.SaveFolderName, folderName));
            }
        }

        /// <summary>
        /// ファイル名に使える現在時刻 (例: 20240101_123456_789)
        /// </summary>
        public static string GetTime()
        {
            // The fff part adds milliseconds, so two saves to the same folder within one
            // millisecond get the same name and the second replaces the first through
            // FileMode.Create.
            return DateTime.Now.ToString("yyyyMMdd_HHmmss_fff");
        }

        /// <summary>
        /// SaveFolderName\folderName\時刻.png
        /// </summary>
        public static string GetFullPath(string folderName)
        {
            // Example: SaveFolderName cap and folder X give cap\X\ followed by the GetTime stamp
            // and .png; the folder must already exist before the file is written.
            return Path.Combine(Properties.Settings.Default.SaveFolderName, folderName, GetTime() + ".png");
        }

        /// <summary>
        /// グリッドを表示サイズのまま画像にする
        /// </summary>
        public static BitmapSource GridToBitmap(Grid grid)
        {
            // A grid that was never laid out (a window not shown yet) has no size; it gives a 1x1 image.
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)grid.ActualWidth), Math.Max(1, (int)grid.ActualHeight), 96, 96, PixelFormats.Pbgra32);
            // At 96 DPI one device-independent unit is one pixel, so the image matches the grid's
            // layout size; fractional sizes are truncated by the int cast.
            bitmap.Render(grid);
            return bitmap;
        }

        /// <summary>
        /// 画像を PNG で保存する
        /// </summary>
        public static void SaveImage(BitmapSource image, string path)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            // FileMode.Create replaces an existing file, and the using block closes the stream
            // even when Save throws.
            using (var stream = new FileStream(path, FileMode.Create))
            {
                encoder.Save(stream);
            }
        }

        /// <summary>
        /// 2 枚の画像を左右に並べて 1 枚の PNG で保存する。高さは高い方に合わせる。
        /// </summary>
        public static void SaveImage(BitmapSource left, BitmapSource right, string path)
        {
            // Pixel sizes are used as drawing units, which line up one to one with the 96 DPI
            // target bitmap.
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawImage(left, new Rect(0, 0, left.PixelWidth, left.PixelHeight));
                context.DrawImage(right, new Rect(left.PixelWidth, 0, right.PixelWidth, right.PixelHeight));
            }
            // Example: a 140x720 left image and a 140x600 right one give a 280x720 bitmap, with
            // the right image at x 140 and the 120 rows under it left transparent.
            var bitmap = new RenderTargetBitmap(left.PixelWidth + right.PixelWidth, Math.Max(left.PixelHeight, right.PixelHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            SaveImage(bitmap, path);
        }
    }
}
