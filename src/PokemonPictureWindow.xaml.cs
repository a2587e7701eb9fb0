/*
 * Code-behind for a window whose constructor only loads its XAML layout and adds no behaviour of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using static System.Net.Mime.MediaTypeNames;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// PokemonPictureWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class PokemonPictureWindow : Window
    {
        public PokemonPictureWindow()
        {
            InitializeComponent();
        }
    }
}
