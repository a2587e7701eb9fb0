using System.Windows;
using System.Windows.Input;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// CapturePositionWindow.xaml の相互作用ロジック。ウィンドウ自体の位置と大きさが DataContext の SimpleRect になる。
    /// </summary>
    public partial class CapturePositionWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="title">中央に表示する見出し</param>
        public CapturePositionWindow(string title)
        {
            InitializeComponent();
            Title = title;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
