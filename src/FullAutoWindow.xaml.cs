/*
 * Backs a window that gathers what has been read from the game screen: recognised Pokémon names
 * and action messages go into two observable lists, newest first. Static lookup tables for Pokémon
 * and abilities are filled from CSV resources in the application package and queried by ID or
 * name. The constructor creates two hidden data windows bound to saved rectangle settings. The add
 * methods insert only while each list has at least one entry, so ClearPokemonNameAndMessage has to
 * seed the lists first.
 */
using Csv;
using SimpleRectLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// FullAutoWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class FullAutoWindow : Window,INotifyPropertyChanged
    {
        /// <summary>
        /// Created hidden in the constructor, with its DataContext set to the saved enemy window
        /// rectangle.
        /// </summary>
        public DataWindow enemyDataWindow;
        public DataWindow myDataWindow;

        /// <summary>
        /// ステータスとして使用する境界の矩形を保存
        /// </summary>
        public SimpleRect CaptureRect
        {
            get {
                // Starts as an all-zero rectangle, so it returns null only if null is assigned.
                return captureRect;
            }
            set {
                captureRect = value;
                // Raised on every assignment, even when the new rectangle equals the old one.
                NotifiyPropertyChanged("CaptureRect");
            }
        }
        private SimpleRect captureRect = new SimpleRect(0, 0, 0, 0);

        /// <summary>
        /// 現在読み取り結果から受信したポケモン名を保存しておく
        /// </summary>
        public ObservableCollection<string> ReadPokemonNames = new ObservableCollection<string>();

        /// <summary>
        /// 現在読み取り結果から受信したメッセージを保存しておく
        /// </summary>
        public ObservableCollection<string> ReadMessages = new ObservableCollection<string>();

        /// <summary>
        /// 全てのポケモンをIDで引けるハッシュ
        /// </summary>
        static Dictionary<string, Pokemon> stats = new Dictionary<string, Pokemon>();

        /// <summary>
        /// 全てのポケモンの画像IDから画像のURIを引けるハッシュ
        /// </summary>
        static Dictionary<string, System.Uri> spriteUris = new Dictionary<string, System.Uri>();

        /// <summary>
        /// 全ての特性を名前で引けるハッシュ
        /// </summary>
        static Dictionary<string, Ability> abilities = new Dictionary<string, Ability>();

        /// <summary>
        /// アビリティデータをメモリに読み込む
        /// </summary>
        /// <returns></returns>
        public bool LoadAbilitiesCsv()
        {
            try
            {
                //ファイルを文字列読み込み
                var csvStreamInfo = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/Resources/abilities.csv", UriKind.Absolute));
                // The CSV parser reads directly from the resource stream, and disposing the reader
                // also closes that stream.
                using (var reader = new StreamReader(csvStreamInfo.Stream))
                {
                    //csvファイルを1行ずつ読み込み
                    IEnumerable<ICsvLine> lines = CsvReader.ReadFromStream(csvStreamInfo.Stream);
                    foreach (var line in lines)
                    {
                        Ability a = new Ability();
                        a.Id = line["id"];
                        a.Name = line["name"];
                        a.Text = line["text"];
                        // Dictionary.Add throws on a repeated name, so a duplicate row or a second
                        // call makes the method return false. Rows added before the failure stay
                        // in the table.
                        abilities.Add(line["name"], a);
                    }
                }
            }
            catch
            {
                // A missing resource, a missing column or a duplicate key all end up here.
                return false;
            }
            return true;
        }

        /// <summary>
        /// ポケモンデータをメモリに読み込む
        /// </summary>
        /// <returns></returns>
        public bool LoadPokemonCsv()
        {
            try
            {
                //ファイルを文字列読み込み
                var csvStreamInfo = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/Resources/pokemon.csv", UriKind.Absolute));
                using (var reader = new StreamReader(csvStreamInfo.Stream))
                {
                    //csvファイルを1行ずつ読み込み
                    IEnumerable<ICsvLine> lines = CsvReader.ReadFromStream(csvStreamInfo.Stream);
                    foreach (var line in lines)
                    {
                        Pokemon p = new Pokemon();
                        p.Id = line["id"];
                        p.Name = line["name"];
                        p.Types = line["types"];
                        // Stats are stored in the order hp, attack, defense, sp_attack,
                        // sp_defense, speed. A non-numeric value makes int.Parse throw, and the
                        // method returns false.
                        p.BaseStats = new int[] { int.Parse(line["hp"]), int.Parse(line["attack"]), int.Parse(line["defense"]), int.Parse(line["sp_attack"]), int.Parse(line["sp_defense"]), int.Parse(line["speed"]) };
                        // Slash-separated names, with empty pieces dropped. For example, "A//B"
                        // gives ["A", "B"].
                        p.Abilities = new List<string>(line["abilities"].Split('/', StringSplitOptions.RemoveEmptyEntries));
                        // Same as abilities: a repeated id, or a second call, returns false.
                        stats.Add(line["id"], p);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// IDから同じ種族のポケモンを全て返す
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static List<Pokemon> GetPokemonSpecies(string id)
        {
            List<Pokemon> pList = new List<Pokemon>();
            // The empty suffix comes first, so the base IDs are tried before any suffixed ones.
            string[] formeList = { "", "-ma", "-fe", "-al", "-gl", "-hi", "-pa" };
            try
            {
                // Makes 70 lookups, 7 suffixes times 10 two-digit numbers. The results are grouped
                // by suffix, then by number. For example, an ID starting "abcde" tries "abcde00"
                // to "abcde09", then "abcde00-ma" to "abcde09-ma", and so on up to "-pa".
                for (int i = 0;i < formeList.Length;i++)
                {
                    for (int j = 0;j < 10;j++)
                    {
                        // Only the first five characters of the ID are kept. A shorter or null ID
                        // throws on the first pass and returns an empty list.
                        Pokemon p = GetPokemon(id.Substring(0,5) + j.ToString("00") + formeList[i]);
                        if (p != null)
                        {
                            pList.Add(p);
                        }
                    }
                }
            }
            catch
            {
            }
            return pList;
        }

        /// <summary>
        /// IDからポケモンを返す
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Pokemon GetPokemon(string id)
        {
            Pokemon pokemon = null; //返却用の変数

            //ハッシュから引く
            try
            {
                // A missing key (KeyNotFoundException) or a null ID (ArgumentNullException) is
                // swallowed, so the caller gets null.
                pokemon = stats[id];
            }
            catch
            {
            }
            return pokemon;
        }

        /// <summary>
        /// 特性名からアビリティを返す
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Ability GetAbility(string name)
        {
            // Empty names are rejected early. A null name still reaches the indexer, and its
            // exception is swallowed, so it also gives null.
            if (name == "")
            {
                return null;
            }
            Ability ability = null; //返却用の変数

            //ハッシュから名前引き
            try
            {
                ability = abilities[name];
            }
            catch
            {
            }
            return ability;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FullAutoWindow()
        {
            InitializeComponent(); 

            // The data windows start hidden. Their positions come from the rectangles in the user
            // settings they are bound to.
            this.enemyDataWindow = new DataWindow();
            this.enemyDataWindow.Title = Properties.Resources.StringEnemyDataWindow;
            this.enemyDataWindow.Visibility = System.Windows.Visibility.Hidden;
            this.enemyDataWindow.DataContext = Properties.Settings.Default.EnemyDataWindowRect;

            this.myDataWindow = new DataWindow();
            this.myDataWindow.Title = Properties.Resources.StringMyDataWindow;
            this.myDataWindow.Visibility = System.Windows.Visibility.Hidden;
            this.myDataWindow.DataContext = Properties.Settings.Default.MyDataWindowRect;

            // Each window loads its own CSV data, and the boolean results are not checked here.
            this.enemyDataWindow.LoadNatureCsv();
            this.myDataWindow.LoadNatureCsv();
            this.enemyDataWindow.LoadNatureAndEffortValuesCsv();
            this.myDataWindow.LoadNatureAndEffortValuesCsv();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Every close request is refused, so this window and its collected lists are never
            // closed through this path.
            e.Cancel = true;
        }

        /// <summary>
        /// 読みメッセージを削除する
        /// </summary>
        public void ClearPokemonNameAndMessage()
        {
            ReadPokemonNames.Clear();
            // The placeholder entry matters: AddReadPokemonName, AddReadMessage and AddMessage
            // insert nothing into an empty list.
            ReadPokemonNames.Add("ポケモン名");
            ReadMessages.Clear();
            ReadMessages.Add("メッセージ");
        }

        /// <summary>
        /// 読みポケモン名を追加する
        /// </summary>
        /// <param name="testPokemonName">追加するポケモン名</param>
        public void AddReadPokemonName(string testPokemonName)
        {
            // An empty name is ignored. A null name passes this test and can be inserted.
            if (ReadPokemonNames.Count > 0 && testPokemonName != "")
            {
                // Only the newest seven entries are searched for a duplicate, so a name that has
                // slipped to position eight or later is added again at the top.
                int count = (ReadPokemonNames.Count >= 7 ? 7 : ReadPokemonNames.Count);
                bool exist = false;
                for (int i = 0; i < count; i++)
                {
                    if (ReadPokemonNames[i] == testPokemonName)
                    {
                        exist = true;
                    }
                }
                if (!exist)
                {
                    // New names go to index 0, so the list reads newest first.
                    ReadPokemonNames.Insert(0, testPokemonName);
                }
            }

        }

        /// <summary>
        /// 読みメッセージを追加する
        /// </summary>
        /// <param name="enemy"></param>
        /// <param name="action"></param>
        /// <param name="pokemonName"></param>
        /// <param name="option"></param>
        public void AddReadMessage(bool enemy, ActionEnum action, string pokemonName, string option)
        {
            // Turns each action into the label shown in the message. The table is rebuilt on every
            // call.
            Dictionary<ActionEnum, string> actionString = new Dictionary<ActionEnum, string> {
                {ActionEnum.None,"ない" },
                {ActionEnum.SentOut,"繰り出した" },
                {ActionEnum.Atack,"攻撃or変化技" },
                {ActionEnum.StatusMove,"変化技" },
                {ActionEnum.Change,"交代" },
                {ActionEnum.Ability,"特性" },
                { ActionEnum.Down,"倒れた" },
                { ActionEnum.Item,"アイテム" },
                { ActionEnum.ItemLost,"アイテム消費" },
                { ActionEnum.ItemGetAndLost,"奪った" }
            };
            if (action == ActionEnum.None)
            {
                return;
            }
            if (pokemonName == null)
            {
                return;
            }

            string s = "";
            if (enemy)
            {
                s += "相手 ";
            }
            else
            {
                s += "自分 ";
            }
            // For example, enemy true, SentOut, name "X" and option null give "相手 X 繰り出した".
            s = s + pokemonName + " " + actionString[action];
            s = s + (option == null ? "" : " " + option);
            // Only a message identical to the current newest one is suppressed. The same message
            // can reappear once something else has been inserted between.
            if (ReadMessages.Count > 0 && ReadMessages[0] != s)
            {
                ReadMessages.Insert(0, s);
            }
        }

        /// <summary>
        /// 読みメッセージにメッセージを追加する
        /// </summary>
        /// <param name="text"></param>
        public void AddMessage(string text)
        {
            // Follows the same rules as AddReadMessage: the list must be non-empty, and an exact
            // repeat of the newest entry is skipped.
            if (ReadMessages.Count > 0 && ReadMessages[0] != text)
            {
                ReadMessages.Insert(0, text);
            }
        }

        /// <summary>
        /// 画面の四角を手入力で設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonScreenRect_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("次に出るウィンドウを､Switchの画面全体と同じ大きさにしてください｡");
            CapturePositionWindow capturePositionWindow = new CapturePositionWindow("画面の位置と大きさ");
            // The dialog edits the saved screen rectangle through data binding. ShowDialog blocks
            // until the dialog closes.
            capturePositionWindow.DataContext = Properties.Settings.Default.ScreenRect;
            capturePositionWindow.ShowDialog();
        }

        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        /// <param name="propertyName"></param>
        private void NotifiyPropertyChanged(string propertyName)
        {
            // The null check avoids a NullReferenceException when nothing is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            // Resets both lists to their single placeholder, which also makes them accept new
            // entries again.
            this.ClearPokemonNameAndMessage();
        }
    }
}
