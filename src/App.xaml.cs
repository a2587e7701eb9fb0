using System.Text;
using System.Windows;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 更新確認が EUC-JP (51932) で読むため、コードページのエンコーディングを一度だけ登録する。
        /// </summary>
        public App()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
    }
}
