using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// MyPartyWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MyPartyWindow : Window
    {
        /// <summary>
        /// IsMyPartyWindowOpen が true の間だけ表示される。
        /// </summary>
        public MyPartyWindow()
        {
            InitializeComponent();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The window is never closed: MainWindow's Closing handler clears IsMyPartyWindowOpen,
            // which hides it through the Visibility binding.
            e.Cancel = true;
        }

        /// <summary>
        /// Grows the window by 100 to show the canvas toolbar, as MainWindow does.
        /// </summary>
        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            ppcCanvas.CanvasHeight = this.Height;
            this.Height = ppcCanvas.CanvasHeight + 100;
            ppcCanvas.hiddenControlGrid.Visibility = Visibility.Visible;
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Height = ppcCanvas.CanvasHeight;
            ppcCanvas.hiddenControlGrid.Visibility = Visibility.Hidden;
        }
    }
}
