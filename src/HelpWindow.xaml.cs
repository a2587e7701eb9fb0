/*
 * Shows the help window's XAML content and has no logic of its own.
 */
using System.Windows;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// HelpWindow.xaml の相互作用ロジック。使い方を表示するだけ。
    /// </summary>
    public partial class HelpWindow : Window
    {
        public HelpWindow()
        {
            InitializeComponent();
        }
    }
}
