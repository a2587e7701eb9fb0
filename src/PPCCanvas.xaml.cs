/*
 * Captures a screen rectangle into an image, with a border of PartyMargin pixels, and lets the
 * user place marks over it on two canvases. A left click on canvasOption draws the mode's first
 * mark: a circle, a check or the next number. A right click on the empty canvas draws a red cross
 * or circle as the second mark. Each mark and each item icon is a Thumb built from a
 * FrameworkElementFactory template, with an optional drag handler and a Delete context menu.
 * NumberCount and CrossCount are shared between the draw methods and ClearInkCanvasAndOption; that
 * method sets both back to 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using SimpleRectLibrary;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// PPCCanvas.xaml の相互作用ロジック
    /// </summary>
    public partial class PPCCanvas : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Next number DrawNumber writes. It starts at 1, goes up by one per label and stops
        /// drawing once it passes 6, until ClearInkCanvasAndOption resets it.
        /// </summary>
        public int NumberCount { get; set; } = 1;

        /// <summary>
        /// Count of crosses for DrawCross, which draws nothing once the count passes 6.
        /// ClearInkCanvasAndOption resets it to 1.
        /// </summary>
        public int CrossCount { get; set; } = 1;

        /// <summary>
        /// Set by WindowSizeChange to the window height it has just applied.
        /// </summary>
        public double CanvasHeight { get; set; }
        /// <summary>
        /// The setter raises PropertyChanged, so bindings to CaptureRect update when a new
        /// rectangle is assigned.
        /// </summary>
        public SimpleRect CaptureRect
        {
            get { return captureRect; }
            set
            {
                captureRect = value;
                NotifiyPropertyChanged("CaptureRect");
            }
        }
        private SimpleRect captureRect = new SimpleRect(0, 0, 0, 0);

        public string WindowTitle { get; set; } = "";

        public string FileName { get; set; } = "";

        /// <summary>
        /// Frees a GDI object. Capture needs it because every handle from Bitmap.GetHbitmap must be
        /// released by the caller.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Maps each mode to its display string from the resources. It is filled before
        /// InitializeComponent, so it is already set when the XAML elements are created.
        /// </summary>
        public Dictionary<PokeModeEnum, string> PokeModeDictionary { get; set; }

        public PPCCanvas()
        {
            PokeModeDictionary = new Dictionary<PokeModeEnum, string>()
            {
                {PokeModeEnum.Free, Properties.Resources.StringModeFree},
                {PokeModeEnum.OX, Properties.Resources.StringModeOX},
                {PokeModeEnum.CheckCross, Properties.Resources.StringModeCheckCross},
                {PokeModeEnum.CheckCircle, Properties.Resources.StringModeCheckCircle},
                {PokeModeEnum.NumberCross, Properties.Resources.StringModeNumberCross},
                {PokeModeEnum.NumberCircle, Properties.Resources.StringModeNumberCircle},
                {PokeModeEnum.None, Properties.Resources.StringModeNone}
            };
            this.InitializeComponent();

            // The control grid starts hidden. ButtonCapture_Click hides it again.
            hiddenControlGrid.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Screen coordinates come from rect, or from CaptureRect when rect is null. The bitmap is
        /// larger by PartyMargin on every side and the copy lands at (margin, margin). For example,
        /// a 300x200 rect with margin 8 gives a 316x216 bitmap with an 8-pixel border. Fractional
        /// rect values are truncated by the int casts.
        /// </summary>
        public void Capture(SimpleRect rect = null)
        {
            if (rect == null)
            {
                rect = CaptureRect;
            }

            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap((int)rect.Width + Properties.Settings.Default.PartyMargin * 2,
                (int)rect.Height + Properties.Settings.Default.PartyMargin * 2,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    // キャプチャ対象の左上が撮られないため補正をかける
                    IntPtr hdc = bmp.GetHbitmap();
                    g.CopyFromScreen((int)rect.Left, (int)rect.Top, Properties.Settings.Default.PartyMargin, Properties.Settings.Default.PartyMargin, new System.Drawing.Size((int)rect.Width, (int)rect.Height));
                    IntPtr hBitmap = bmp.GetHbitmap();
                    // Turns the GDI bitmap into a WPF BitmapSource for imageCapture. Both handles
                    // are deleted only after this call.
                    var imageSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    imageCapture.Source = imageSource;
                    DeleteObject(hdc);
                    DeleteObject(hBitmap);
                }
            }
        }

        /// <summary>
        /// Does nothing when FileName does not point to an existing file, so the current image
        /// stays.
        /// </summary>
        public void ChangeBackImage()
        {
            if (System.IO.File.Exists(FileName))
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri(FileName);
                image.EndInit();
                imageCapture.Source = image;
            }
        }

        /// <summary>
        /// The style's Click setter applies to every MenuItem in the menu, including the "Items"
        /// header. AddItems ignores entries without an icon image. The icon is placed just below
        /// the toolbar, where it can be dragged or right-clicked.
        /// </summary>
        private void MenuPokeItem_Click(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            AddItems(menu, 0, hiddenControlGrid.ActualHeight);
        }

        /// <summary>
        /// Only hides the controls and wipes the ink, marks and counters. It does not call Capture,
        /// and canvasItems keeps its icons.
        /// </summary>
        private void ButtonCapture_Click(object sender, RoutedEventArgs e)
        {
            hiddenControlGrid.Visibility = Visibility.Hidden;
            ClearInkCanvasAndOption();
        }

        /// <summary>
        /// Does nothing unless the IsAutoSize setting is on. The space the window uses outside
        /// dockPanel is kept, and the dock panel is made to fit the rect plus the margin on both
        /// sides. For example, with a window 1000 wide, a dock 960 wide, a rect 800 wide and a
        /// margin of 10, the new width is 800 + 40 + 20 = 860.
        /// </summary>
        public void WindowSizeChange(SimpleRect rect = null)
        {
            if (Properties.Settings.Default.IsAutoSize == false)
                return;

            Window window = Window.GetWindow(this);
            double rectSpaceW = window.ActualWidth - dockPanel.ActualWidth;
            double rectSpaceH = window.ActualHeight - dockPanel.ActualHeight;
            if (rect == null)
            {
                rect = CaptureRect;
            }

            window.Width = rect.Width + rectSpaceW + Properties.Settings.Default.PartyMargin * 2;
            window.Height = rect.Height + rectSpaceH + Properties.Settings.Default.PartyMargin * 2;
            CanvasHeight = window.Height;
        }

        private void ButtonClear_Click(object sender, RoutedEventArgs e)
        {
            ClearInkCanvasAndOption();
        }

        /// <summary>
        /// Clears freehand strokes and every placed mark, and sets both counters back to 1 so
        /// numbering restarts. Icons on canvasItems are left in place.
        /// </summary>
        public void ClearInkCanvasAndOption()
        {
            inkCanvas.Strokes.Clear();
            canvasOption.Children.Clear();

            NumberCount = 1;
            CrossCount = 1;
        }

        /// <summary>
        /// Windows標準のフォルダを開く
        /// </summary>
        private void ButtonOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            // The folder is SaveFolderName\WindowTitle. UseShellExecute passes it to the shell to
            // open.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Properties.Settings.Default.SaveFolderName + "\\" + WindowTitle) { UseShellExecute = true });
        }

        /// <summary>
        /// ドラッグ中
        /// </summary>
        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Moves the dragged Thumb by the drag's change in position. DrawOption (when isMove is
            // true) and AddItems attach this handler.
            var thumb = sender as Thumb;
            if (thumb == null)
            {
                return;
            }
            Canvas.SetLeft(thumb, Canvas.GetLeft(thumb) + e.HorizontalChange);
            Canvas.SetTop(thumb, Canvas.GetTop(thumb) + e.VerticalChange);
        }

        /// <summary>
        /// In Free mode the InkCanvas takes input, and canvasOption gets a null background, which
        /// WPF does not hit-test. In any other mode the ink is disabled, and a Transparent
        /// background lets canvasOption receive the mouse clicks the mark handlers need.
        /// </summary>
        private void ComboBoxMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cbox = sender as ComboBox;
            if (cbox == null)
            {
                return;
            }
            if ((PokeModeEnum)cbox.SelectedValue == PokeModeEnum.Free)
            {
                inkCanvas.IsEnabled = true;
                canvasOption.Background = null;

            }
            else
            {
                inkCanvas.IsEnabled = false;
                canvasOption.Background = Brushes.Transparent;
            }
        }

        /// <summary>
        /// None and Free place nothing. OX draws a circle. Both Check modes draw a check. Both
        /// Number modes draw the next number. All of them use the PenColor setting at the click
        /// point in canvasOption coordinates.
        /// </summary>
        private void CanvasOption_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PokeModeEnum mode = (PokeModeEnum)comboBoxMode.SelectedValue;
            if (mode == PokeModeEnum.None)
            {
                return;
            }
            if (mode == PokeModeEnum.Free)
            {
                return;
            }

            var pt = e.GetPosition(canvasOption);
            if (mode == PokeModeEnum.OX)
            {
                DrawCircle(pt.X, pt.Y, Properties.Settings.Default.PenColor);
            }
            else if (mode == PokeModeEnum.CheckCircle)
            {
                DrawCheck(pt.X, pt.Y, Properties.Settings.Default.PenColor);
            }
            else if (mode == PokeModeEnum.CheckCross)
            {
                DrawCheck(pt.X, pt.Y, Properties.Settings.Default.PenColor);
            }
            else if (mode == PokeModeEnum.NumberCross)
            {
                DrawNumber(pt.X, pt.Y, Properties.Settings.Default.PenColor);
            }
            else if (mode == PokeModeEnum.NumberCircle)
            {
                DrawNumber(pt.X, pt.Y, Properties.Settings.Default.PenColor);
            }
        }

        /// <summary>
        /// Wraps the factory in a Thumb template and adds the Thumb to canvasOption. It then places
        /// the Thumb so that (x, y) is the centre of a width by height box. With isMove false the
        /// mark cannot be dragged, but it can still be deleted.
        /// </summary>
        public Thumb DrawOption(double x, double y, double width, double height, FrameworkElementFactory frameworkElementFactory,
            bool isMove = true)
        {
            ControlTemplate tem = new ControlTemplate(typeof(Thumb));
            tem.VisualTree = frameworkElementFactory;

            Thumb th = new Thumb();
            if (isMove)
            {
                th.DragDelta += new DragDeltaEventHandler(this.OnDragDelta);
            }
            th.Template = tem;

            var delMenu = new MenuItem();
            delMenu.Header = Properties.Resources.StringDelete;
            // The menu item's parent is the ContextMenu, whose PlacementTarget is the Thumb it was
            // opened on. That Thumb is the one removed. The counters are not lowered.
            delMenu.Click += (obj, args) =>
            {
                var mnu = args.Source as MenuItem;
                var cmu = mnu.Parent as ContextMenu;
                canvasOption.Children.Remove(cmu.PlacementTarget);
            };

            ContextMenu paletteMenu = new ContextMenu();
            paletteMenu.Items.Add(delMenu);
            th.ContextMenu = paletteMenu;
            canvasOption.Children.Add(th);

            Canvas.SetLeft(th, x - width / 2);
            Canvas.SetTop(th, y - height / 2);

            return th;
        }

        /// <summary>
        /// changeSize, when given, replaces the TextSize setting as the diameter. The Ellipse
        /// instance only carries values into the factory, which builds the element for the
        /// template.
        /// </summary>
        public Thumb DrawCircle(double x, double y, System.Windows.Media.Color color, int? changeSize = null)
        {
            var brush = new SolidColorBrush(color);

            var size = Properties.Settings.Default.TextSize;
            if (changeSize != null)
            {
                size = (int)changeSize;
            }
            var ellipse = new Ellipse
            {
                Width = size,
                Height = size,
                Fill = System.Windows.Media.Brushes.Transparent,
                Stroke = brush,
                StrokeThickness = Properties.Settings.Default.PenThickness,
            };
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(Ellipse));
            factory.SetValue(Ellipse.WidthProperty, ellipse.Width);
            factory.SetValue(Ellipse.HeightProperty, ellipse.Height);
            factory.SetValue(Ellipse.StretchProperty, ellipse.Stretch);
            factory.SetValue(Ellipse.StrokeProperty, ellipse.Stroke);
            factory.SetValue(Ellipse.StrokeThicknessProperty, ellipse.StrokeThickness);

            return DrawOption(x, y, ellipse.Width, ellipse.Height, factory);
        }

        /// <summary>
        /// Returns null and draws nothing once six numbers exist. The counter goes up only after a
        /// label is actually drawn.
        /// </summary>
        public Thumb DrawNumber(double x, double y, Color color)
        {
            if (NumberCount > 6)
                return null;

            var thumb = DrawText(x, y, NumberCount.ToString(), Properties.Settings.Default.TextSize, color);
            NumberCount++;
            return thumb;
        }

        /// <summary>
        /// The box is fontSize wide per character and fontSize high, and the grid is twice that in
        /// each direction. DrawOption subtracts another half box, so the grid's left edge ends up
        /// at x - w and its centre at x. For example, "1" at size 20 gives w = 20, a 40x40 grid and
        /// a left edge at x - 20.
        /// </summary>
        public Thumb DrawText(double x, double y, string drawString, int fontSize, Color color, bool isMove = true)
        {
            var brush = new SolidColorBrush(color);
            var w = fontSize * drawString.Length;
            var h = fontSize;
            var tex = new TextBlock
            {
                Text = drawString,
                FontSize = fontSize,
                Foreground = brush,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                FontFamily = new FontFamily("Yu Gothic UI"),
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
            };
            FrameworkElementFactory texFactory = new FrameworkElementFactory(typeof(TextBlock));
            texFactory.SetValue(TextBlock.WidthProperty, tex.Width);
            texFactory.SetValue(TextBlock.HeightProperty, tex.Height);
            texFactory.SetValue(TextBlock.TextProperty, tex.Text);
            texFactory.SetValue(TextBlock.FontSizeProperty, tex.FontSize);
            texFactory.SetValue(TextBlock.ForegroundProperty, tex.Foreground);
            texFactory.SetValue(TextBlock.HorizontalAlignmentProperty, tex.HorizontalAlignment);
            texFactory.SetValue(TextBlock.VerticalAlignmentProperty, tex.VerticalAlignment);
            // Names the text element inside the template.
            texFactory.Name = "text";

            var grid = new Grid
            {
                Width = w * 2,
                Height = h * 2,
            };
            FrameworkElementFactory gridFactory = new FrameworkElementFactory(typeof(Grid));
            gridFactory.SetValue(Grid.WidthProperty, grid.Width);
            gridFactory.SetValue(Grid.HeightProperty, grid.Height);
            gridFactory.AppendChild(texFactory);

            return DrawOption(x - w / 2, y - h / 2, w, h, gridFactory, isMove);
        }

        /// <summary>
        /// Two lines, from (1,1) to (r,r) and from (r,1) to (1,r), form an X inside an r by r grid
        /// centred on the click. It returns null without drawing once the count passes 6.
        /// </summary>
        public Thumb DrawCross(double x, double y, Color color, int? changeSize = null)
        {
            if (CrossCount > 6)
                return null;

            var brush = new SolidColorBrush(color);

            var r = Properties.Settings.Default.TextSize;
            if (changeSize != null)
            {
                r = (int)changeSize;
            }

            var line = new Line
            {
                Stroke = brush,
                X1 = 1,
                Y1 = 1,
                X2 = r,
                Y2 = r,
                StrokeThickness = Properties.Settings.Default.PenThickness
            };
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(Line));
            factory.SetValue(Line.StrokeProperty, line.Stroke);
            factory.SetValue(Line.X1Property, line.X1);
            factory.SetValue(Line.X2Property, line.X2);
            factory.SetValue(Line.Y1Property, line.Y1);
            factory.SetValue(Line.Y2Property, line.Y2);
            factory.SetValue(Line.StrokeThicknessProperty, line.StrokeThickness);
            factory.SetValue(Line.StretchProperty, line.Stretch);

            var line2 = new Line
            {
                Stroke = brush,
                X1 = r,
                Y1 = 1,
                X2 = 1,
                Y2 = r,
                StrokeThickness = Properties.Settings.Default.PenThickness
            };
            FrameworkElementFactory factory2 = new FrameworkElementFactory(typeof(Line));
            factory2.SetValue(Line.StrokeProperty, line2.Stroke);
            factory2.SetValue(Line.X1Property, line2.X1);
            factory2.SetValue(Line.X2Property, line2.X2);
            factory2.SetValue(Line.Y1Property, line2.Y1);
            factory2.SetValue(Line.Y2Property, line2.Y2);
            factory2.SetValue(Line.StrokeThicknessProperty, line2.StrokeThickness);
            factory2.SetValue(Line.StretchProperty, line2.Stretch);

            var grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(factory);
            grid.AppendChild(factory2);

            var th = DrawOption(x, y, r, r, grid);
            CrossCount++;
            return th;
        }

        /// <summary>
        /// The check is drawn in an r by r box centred on the click, using integer division on r.
        /// For r = 20 the short stroke runs from (1,10) to (6,20) and the long one from (5,20) to
        /// (20,1). The strokes overlap at the bottom so the corner joins.
        /// </summary>
        public Thumb DrawCheck(double x, double y, Color color)
        {
            var brush = new SolidColorBrush(color);

            var r = Properties.Settings.Default.TextSize;

            var line = new Line
            {
                Stroke = brush,
                X1 = 1,
                Y1 = r / 2,
                X2 = r / 4 + 1,
                Y2 = r,
                StrokeThickness = Properties.Settings.Default.PenThickness
            };
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(Line));
            factory.SetValue(Line.StrokeProperty, line.Stroke);
            factory.SetValue(Line.X1Property, line.X1);
            factory.SetValue(Line.X2Property, line.X2);
            factory.SetValue(Line.Y1Property, line.Y1);
            factory.SetValue(Line.Y2Property, line.Y2);
            factory.SetValue(Line.StrokeThicknessProperty, line.StrokeThickness);
            factory.SetValue(Line.StretchProperty, line.Stretch);

            var line2 = new Line
            {
                Stroke = brush,
                X1 = r / 4,
                Y1 = r,
                X2 = r,
                Y2 = 1,
                StrokeThickness = Properties.Settings.Default.PenThickness
            };
            FrameworkElementFactory factory2 = new FrameworkElementFactory(typeof(Line));
            factory2.SetValue(Line.StrokeProperty, line2.Stroke);
            factory2.SetValue(Line.X1Property, line2.X1);
            factory2.SetValue(Line.X2Property, line2.X2);
            factory2.SetValue(Line.Y1Property, line2.Y1);
            factory2.SetValue(Line.Y2Property, line2.Y2);
            factory2.SetValue(Line.StrokeThicknessProperty, line2.StrokeThickness);
            factory2.SetValue(Line.StretchProperty, line2.Stretch);

            var grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(factory);
            grid.AppendChild(factory2);

            return DrawOption(x, y, r, r, grid);
        }

        /// <summary>
        /// Marks are added only when the click lands on the canvas itself. Right clicks on a placed
        /// Thumb open that Thumb's Delete menu instead. The second mark is always red: a cross for
        /// OX, CheckCross and NumberCross, and a circle for CheckCircle and NumberCircle.
        /// </summary>
        private void CanvasOption_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Source.ToString() == "System.Windows.Controls.Canvas")
            {
                PokeModeEnum mode = (PokeModeEnum)comboBoxMode.SelectedValue;
                if (mode == PokeModeEnum.None)
                {
                    return;
                }

                if (mode == PokeModeEnum.Free)
                {
                    return;
                }

                var pt = e.GetPosition(canvasOption);
                if (mode == PokeModeEnum.OX)
                {
                    DrawCross(pt.X, pt.Y, Colors.Red);
                }
                else if (mode == PokeModeEnum.CheckCircle)
                {
                    DrawCircle(pt.X, pt.Y, Colors.Red);
                }
                else if (mode == PokeModeEnum.CheckCross)
                {
                    DrawCross(pt.X, pt.Y, Colors.Red);
                }
                else if (mode == PokeModeEnum.NumberCross)
                {
                    DrawCross(pt.X, pt.Y, Colors.Red);
                }
                else if (mode == PokeModeEnum.NumberCircle)
                {
                    DrawCircle(pt.X, pt.Y, Colors.Red);
                }
            }
        }

        /// <summary>
        /// Adds an icon Thumb to canvasItems with its top-left corner at (x, y), not centred.
        /// Nothing is added when six icons are already there, or when the menu item has no Image
        /// icon with a source. The source is cloned, so the placed icon has its own ImageSource and
        /// is not the menu's instance.
        /// </summary>
        public void AddItems(MenuItem m, double x=0, double y=0)
        {
            if (canvasItems.Children.Count >= 6)
            {
                return;
            }

            var img = m?.Icon as Image;
            if (img == null || img.Source == null)
            {
                return;
            }
            ImageSource cloneImage = img.Source.Clone();
            var image = new Image
            {
                Source = cloneImage,
                Width = Properties.Settings.Default.ItemSize,
                Height = Properties.Settings.Default.ItemSize
            };
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(Image));
            factory.SetValue(Image.SourceProperty, image.Source);
            factory.SetValue(Image.WidthProperty, image.Width);
            factory.SetValue(Image.HeightProperty, image.Height);
            factory.SetValue(Image.StretchProperty, image.Stretch);
            factory.SetValue(Image.MarginProperty, image.Margin);

            ControlTemplate tem = new ControlTemplate(typeof(Thumb));
            tem.VisualTree = factory;

            Thumb th = new Thumb();
            th.DragDelta += new DragDeltaEventHandler(this.OnDragDelta);
            th.Template = tem;

            var delMenu = new MenuItem();
            delMenu.Header = Properties.Resources.StringDelete;
            // Removes the Thumb this menu was opened on, using the same PlacementTarget lookup as
            // DrawOption but from canvasItems.
            delMenu.Click += (obj, args) =>
            {
                var mnu = args.Source as MenuItem;
                var cmu = mnu.Parent as ContextMenu;
                canvasItems.Children.Remove(cmu.PlacementTarget);
            };

            ContextMenu paletteMenu = new ContextMenu();
            paletteMenu.Items.Add(delMenu);
            th.ContextMenu = paletteMenu;
            canvasItems.Children.Add(th);

            Canvas.SetLeft(th, x);
            Canvas.SetTop(th, y);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when there are subscribers.
        /// </summary>
        private void NotifiyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
