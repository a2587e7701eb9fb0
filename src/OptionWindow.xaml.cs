/*
 * Lets the user change settings and pick background images; image choices go straight into
 * Settings.Default, while a reset only sets IsReset and closes so the caller can act on it.
 */
using System.Windows;
using Microsoft.Win32;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// OptionWindow.xaml の相互作用ロジック。各項目は設定に直接バインドされる。
    /// </summary>
    public partial class OptionWindow : Window
    {
        /// <summary>
        /// リセットボタンで閉じたとき true。設定の初期化は呼び出し側が行う。
        /// </summary>
        public bool IsReset { get; private set; }

        public OptionWindow()
        {
            InitializeComponent();
        }

        private void ButtonReset_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close so the flag is already true when ShowDialog returns to the caller.
            IsReset = true;
            Close();
        }

        private void ButtonBackImageEnemyParty_Click(object sender, RoutedEventArgs e)
        {
            var dialog = CreateImageDialog();
            // ShowDialog returns bool?, so comparing with true skips both a cancelled dialog
            // (false) and null.
            if (dialog.ShowDialog(this) == true)
            {
                Properties.Settings.Default.FileNameBackImageEnemyParty = dialog.FileName;
            }
        }

        private void ButtonBackImageMyParty_Click(object sender, RoutedEventArgs e)
        {
            var dialog = CreateImageDialog();
            if (dialog.ShowDialog(this) == true)
            {
                Properties.Settings.Default.FileNameBackImageMyParty = dialog.FileName;
            }
        }

        /// <summary>
        /// 背景画像を選ぶダイアログ
        /// </summary>
        private static OpenFileDialog CreateImageDialog()
        {
            // The filter matches by file extension only; the content of the chosen file is not
            // checked.
            return new OpenFileDialog { Filter = "画像|*.png;*.jpg;*.jpeg;*.bmp;*.gif" };
        }
    }
}
