/*
 * A XAML binding whose source is the application's Settings.Default, in TwoWay mode, so controls
 * read settings and write changes back to them.
 */
using System.Windows.Data;

namespace PokemonPartyCaptureSwSh
{
    public class SettingBindingExtension : Binding
    {
        public SettingBindingExtension()
        {
            Initialize();
        }

        public SettingBindingExtension(string path)
            : base(path)
        {
            Initialize();
        }

        private void Initialize()
        {
            this.Source = Properties.Settings.Default;
            this.Mode = BindingMode.TwoWay;
        }
    }
}
