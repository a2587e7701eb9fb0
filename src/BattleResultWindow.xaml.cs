/*
 * Keeps battle, win and lose counters on a WPF window and raises PropertyChanged each time one is
 * set, so bound controls show the new value. Hovering the window shows four adjust buttons, and
 * leaving it hides them. Those buttons raise the win or lose count, or lower it without going
 * below zero. BattleCount is a separate counter that the buttons never change. Window_Closing
 * cancels each close it handles, so the window stays open.
 */
namespace PokemonPartyCaptureSwSh
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// BattleResultWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class BattleResultWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields; each property setter stores the value first and then notifies, so
        /// handlers read the new value.
        /// </summary>
        private int battleCount;
        private int battleWinCount;
        private int battleLoseCount;

        /// <summary>
        /// 戦闘回数
        /// </summary>
        public int BattleCount
        {
            get { return this.battleCount; }
            set
            {
                this.battleCount = value;
                this.NotifiyPropertyChanged("BattleCount");
            }
        }

        /// <summary>
        /// 戦闘勝利の回数
        /// </summary>
        public int BattleWinCount
        {
            get { return this.battleWinCount; }
            set
            {
                this.battleWinCount = value;
                // The name must match the property exactly, because the TextBlock bindings use it
                // to refresh; they bind to the window itself, while the DataContext is the
                // window's position rectangle.
                this.NotifiyPropertyChanged("BattleWinCount");
            }
        }

        /// <summary>
        /// 戦闘敗北の回数
        /// </summary>
        public int BattleLoseCount
        {
            get { return this.battleLoseCount; }
            set
            {
                this.battleLoseCount = value;
                this.NotifiyPropertyChanged("BattleLoseCount");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleResultWindow()
        {
            InitializeComponent();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raising an event that has no subscribers throws NullReferenceException, so the null
        /// check makes a set with no bindings do nothing more than store the value.
        /// </summary>
        private void NotifiyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling leaves the window and its counts alive after each close request.
            e.Cancel = true;
        }

        private void ButtonWinUp_Click(object sender, RoutedEventArgs e)
        {
            // Incrementing through the property runs the setter, so the change notification fires.
            this.BattleWinCount++;
        }

        private void ButtonWinDown_Click(object sender, RoutedEventArgs e)
        {
            // The guard stops the count at zero: at 0 a click does nothing, and at 3 it goes to 2
            // and notifies.
            if (0 < this.BattleWinCount)
            {
                this.BattleWinCount--;
            }
        }

        private void ButtonLoseUp_Click(object sender, RoutedEventArgs e)
        {
            this.BattleLoseCount++;
        }

        private void ButtonLoseDown_Click(object sender, RoutedEventArgs e)
        {
            if (0 < this.BattleLoseCount)
            {
                this.BattleLoseCount--;
            }
        }

        private void Window_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.ButtonWinUp.Visibility = Visibility.Visible;
            this.ButtonWinDown.Visibility = Visibility.Visible;
            this.ButtonLoseUp.Visibility = Visibility.Visible;
            this.ButtonLoseDown.Visibility = Visibility.Visible;
        }

        private void Window_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hidden rather than Collapsed keeps the buttons' layout space, so the counts don't
            // shift as the pointer enters or leaves.
            this.ButtonWinUp.Visibility = Visibility.Hidden;
            this.ButtonWinDown.Visibility = Visibility.Hidden;
            this.ButtonLoseUp.Visibility = Visibility.Hidden;
            this.ButtonLoseDown.Visibility = Visibility.Hidden;
        }
    }
}
