/*
 * Watches a game screen and marks up captured images of both teams. Two reference pixels are
 * polled until they show the team screen; both team areas are then captured and each member is
 * found by grayscale template matching. In full auto mode, Windows OCR then reads ability banners,
 * battle messages and the win/lose screen through a chain of DispatcherTimer ticks. The capture
 * tick hands off to the message and result timers, and BattleEnd restarts capture. Both sides' six
 * fixed slots, the selection counters, the player names and the active members are state that all
 * of these paths read and change. Every screen area is given for a 1920-wide layout, scaled by
 * ScreenRect.Width / 1920 and offset by ScreenRect's top-left before use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Input;
using System.Linq;
using Windows.Graphics.Imaging;
using Windows.Globalization;
using Windows.Media.Ocr;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Resources;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Threading;
using System.Runtime.InteropServices;
using System.Net.Http;
using System.Text.Json;
using SimpleRectLibrary;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Media;
using System.Drawing;
using System.Drawing.Drawing2D;
using Windows.Storage.Streams;
using System.IO.Pipes;
using System.Globalization;
using System.Reflection;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Window = System.Windows.Window;
using Matrix = System.Drawing.Drawing2D.Matrix;
using BitmapDecoder = Windows.Graphics.Imaging.BitmapDecoder;
using BitmapFrame = System.Windows.Media.Imaging.BitmapFrame;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Measures time from the first result-timer tick that found the LOSE image, for the
        /// 20-second give-up; it is stopped whenever a result is recorded.
        /// </summary>
        private readonly Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Polls the two reference pixels. Its interval is CaptureTime milliseconds while watching
        /// and CoolTime seconds right after a capture outside full auto mode, and the tick tells
        /// the two apart by comparing the interval.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimerCapture = new DispatcherTimer(DispatcherPriority.Normal);
        /// <summary>
        /// Reads ability banners and battle messages; its tick does nothing while the capture timer
        /// is still enabled.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimerMessage = new DispatcherTimer(DispatcherPriority.Normal);
        /// <summary>
        /// Looks for the win/lose screen after a team read and is stopped once a result is
        /// recorded.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimerBattleResult = new DispatcherTimer(DispatcherPriority.Normal);
        /// <summary>
        /// Created in the constructor and kept for the main window's life; closing it only clears
        /// IsMyPartyWindowOpen.
        /// </summary>
        private MyPartyWindow myPartyWindow = null;
        private FullAutoWindow fullAutoWindow = null;
        private BattleResultWindow battleResultWindow = null;
        /// <summary>
        /// Set by every capture path. Auto-save on the next capture and on close only fires once it
        /// is true, so nothing is saved before anything was captured.
        /// </summary>
        private bool isSave = false;
        /// <summary>
        /// Source for the enemy team read in progress. A newer read cancels the older one through
        /// it, and it is set back to null when a read finishes.
        /// </summary>
        private CancellationTokenSource tokenSourceEnemyParty = null;
        private CancellationTokenSource tokenSourceMyParty = null;
        /// <summary>
        /// Rows of race.xml; LoadResources turns each row into a template entry.
        /// </summary>
        private XElement RaceList;
        /// <summary>
        /// Filled only by LoadPokemonHashJson and stays null until that succeeds.
        /// </summary>
        private Dictionary<string, string> PokemonHashList;
        /// <summary>
        /// Six enemy slots created once in the constructor and reused. SetPokemons resets and
        /// refills them, and the message path writes nickname, order, ability and item into them.
        /// </summary>
        private PokemonData[] EnemyPokemons = new PokemonData[6];
        private PokemonData[] MyPokemons = new PokemonData[6];
        /// <summary>
        /// Entries whose picture loaded and whose name row matched, sorted by Id in descending text
        /// order; matching walks it front to back.
        /// </summary>
        private readonly List<PokemonData> PokemonDataList = new List<PokemonData>();
        /// <summary>
        /// Japanese aliases that CutOutPokemonName strips from the start of message tokens.
        /// </summary>
        private readonly List<string> AnotherNamesList = new List<string>();
        /// <summary>
        /// One list per name row: the id first, then the Japanese, English, German, French, Korean,
        /// Simplified Chinese and Traditional Chinese names. This order is why Names[1] is drawn as
        /// the label and Names[2] is compared with the data window.
        /// </summary>
        private readonly List<List<string>> PokemonNamesList = new List<List<string>>();
        /// <summary>
        /// Keyed by item name from the item XML. DecisionItem matches message text against these
        /// names, and DrawPokemonOption takes the icon URI from here.
        /// </summary>
        private Dictionary<string, ItemClass> ItemList = new Dictionary<string, ItemClass>();
        /// <summary>
        /// Fixed message patterns that DecisionItem tries before the general item-name search.
        /// </summary>
        private readonly List<DecisionItem> DecisionItemClasses = new List<DecisionItem>();
        /// <summary>
        /// Set once full auto mode has loaded its resources; it turns on team reading after each
        /// capture.
        /// </summary>
        private bool isFullAuto = false;
        /// <summary>
        /// Selection counters. -1 means no member of that side has been sent out since the last
        /// team read; each first send-out increments the counter and stores it as that member's
        /// Order, so the first gets 0.
        /// </summary>
        private int enemyOrder = -1;
        private int myOrder = -1;
        /// <summary>
        /// Enemy player name, taken from the first token of the first enemy send-out message and
        /// cleared at each full-auto capture.
        /// </summary>
        private string enemyName = "";
        /// <summary>
        /// Own player name, read from its name plate before each team read; result reading compares
        /// plates with it.
        /// </summary>
        private string myName = "";
        private bool isReadEnemyParty = false;
        private bool isReadMyParty = false;
        /// <summary>
        /// Collects the id, name and form of every race row whose picture resource couldn't be
        /// opened.
        /// </summary>
        private List<string> CanNotReadList = new List<string>(3000);
        /// <summary>
        /// Lines written to the result file on close: a header per battle followed by one line per
        /// recognised slot.
        /// </summary>
        private List<string> BattleResults = new List<string>();
        /// <summary>
        /// Last member set by a successful message read; its Nickname is what gets logged.
        /// </summary>
        private PokemonData activePokemon;
        /// <summary>
        /// Last member set active on each side; item exchanges draw on these two.
        /// </summary>
        private PokemonData enemyActivePokemon;
        private PokemonData myActivePokemon;
        /// <summary>
        /// Pending reference-pixel pick; null when no pick is waiting, which makes the hook handler
        /// ignore clicks.
        /// </summary>
        private MouseHookedEventHandler mouseHookedEventHandler;
        private MouseHook mouseHook;

        /// <summary>
        /// One client shared by the class and disposed in Window_Closing.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();
        /// <summary>
        /// Fixed areas in a 1920-wide layout for ability banners, team columns, message bands, the
        /// result band and name plates. Each use scales them by ScreenRect.Width / 1920 and adds
        /// ScreenRect's left and top; for a 960-wide area at (100, 50) the enemy column becomes
        /// (700, 142.5, 70, 360).
        /// </summary>
        private readonly Rect defaultSwshHalfEnemyAbilityRect1 = new Rect(1470, 470, 440, 80);
        private readonly Rect defaultSwshHalfEnemyAbilityRect2 = new Rect(1470, 540, 440, 80);
        private readonly Rect defaultSwshHalfMyAbilityRect1 = new Rect(10, 470, 440, 80);
        private readonly Rect defaultSwshHalfMyAbilityRect2 = new Rect(10, 540, 440, 80);
        private readonly Rect defaultSwshEnemyPartyRect = new Rect(1200, 185, 140, 720);
        private readonly Rect defaultSwshMyPartyRect = new Rect(300, 185, 140, 720);
        private readonly Rect defaultSwshHalfMessageRect1 = new Rect(140, 880, 1600, 80);
        private readonly Rect defaultSwshHalfMessageRect2 = new Rect(140, 960, 1600, 80);
        private readonly Rect defaultWinToLoseRect = new Rect(260, 670, 1400, 200);
        private readonly Rect defaultSwshPlayerNameRect1 = new Rect(90, 875, 770, 140);
        private readonly Rect defaultSwshPlayerNameRect2 = new Rect(1065, 875, 770, 140);
        private readonly Rect defaultMyNameRect = new Rect(300, 130, 420, 45);
        public List<Poke> pokeList = new List<Poke>();
        /// <summary>
        /// Text that DrawCanvasBattleResult writes on the canvas for each result.
        /// </summary>
        private readonly Dictionary<BattleEndTypeEnum, string> battleEndTypeEnumDictionary = new Dictionary<BattleEndTypeEnum, string>();
        /// <summary>
        /// Filled by LoadPokeCsv, keyed by line number.
        /// </summary>
        private Dictionary<string, string> pokemonNames = new Dictionary<string, string>();
        private Dictionary<string, string> wazas = new Dictionary<string, string>();
        private Dictionary<string, string> seikakus = new Dictionary<string, string>();
        private Dictionary<string, string> tokuseis = new Dictionary<string, string>();
        private Dictionary<string, string> motimonos = new Dictionary<string, string>();
        private List<BattleRankingSeason> battleRankingSeasonList = new List<BattleRankingSeason>();

        [DllImport("user32.dll")]
        private static extern short GetKeyState(int nVirtkey);
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Restores settings, builds the team windows, wires the capture and save buttons, loads
        /// the item menu and the saved item icons, fills the message patterns and sets up the three
        /// timers. Of the timers, only the capture timer can start here, and only when
        /// IsAutoCapture is set.
        /// </summary>
        public MainWindow()
        {
            // Upgrade runs once, guarded by IsUpgrated, so later starts keep the current values.
            if (!Properties.Settings.Default.IsUpgrated)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.IsUpgrated = true;
            }
            // A CaptureTime outside 350–600 ms falls back to the setting's declared default; a
            // stored 100, for example, becomes that default.
            if (Properties.Settings.Default.CaptureTime < 350 || Properties.Settings.Default.CaptureTime > 600)
            {
                Properties.Settings.Default.CaptureTime = int.Parse(Properties.Settings.Default.Properties["CaptureTime"].DefaultValue.ToString());
            }
            // An empty Language gives the invariant culture to the resources, and LanguageNum is 0
            // only in that case.
            Properties.Resources.Culture = CultureInfo.GetCultureInfo(Properties.Settings.Default.Language);
            if (Properties.Settings.Default.Language == "") Properties.Settings.Default.LanguageNum = 0;
            else Properties.Settings.Default.LanguageNum = 7;
            InitializeComponent();
            // Every slot needs an object before anything reads it; later team reads reset these
            // objects instead of replacing them.
            for (int i = 0; i < 6; i++)
            {
                EnemyPokemons[i] = new PokemonData();
                MyPokemons[i] = new PokemonData();
            }
            this.Visibility = Visibility.Visible;
            myPartyWindow = new MyPartyWindow();
            myPartyWindow.Closing += delegate (object obj, CancelEventArgs args)
            {
                Properties.Settings.Default.IsMyPartyWindowOpen = false;
            };
            // Manual enemy capture. The canvas is cleared and captured first; in full auto mode
            // the team is then read in the background and labelled on the canvas.
            ppcCanvas.buttonCapture.Click += async (obj, args) =>
            {
                isSave = true;
                // 書生の前回入力値を削除する
                ppcCanvas.canvasItems.Children.Clear();
                // With IsPartyPositionAuto the capture uses the fixed enemy column scaled to
                // ScreenRect instead of the user's CaptureRect. For a 1280-wide ScreenRect at (0,
                // 0) that is (800, 123.3, 93.3, 480).
                if (isFullAuto && Properties.Settings.Default.IsPartyPositionAuto)
                {
                    double magnification = Properties.Settings.Default.ScreenRect.Width / 1920;
                    var reductionRect = new SimpleRect(0, 0, 0, 0)
                    {
                        X = Properties.Settings.Default.ScreenRect.Left + defaultSwshEnemyPartyRect.Left * magnification,
                        Y = Properties.Settings.Default.ScreenRect.Top + defaultSwshEnemyPartyRect.Top * magnification,
                        Width = defaultSwshEnemyPartyRect.Width * magnification,
                        Height = defaultSwshEnemyPartyRect.Height * magnification
                    };
                    ppcCanvas.WindowSizeChange(reductionRect);
                    ppcCanvas.Capture(reductionRect);
                }
                else
                {
                    ppcCanvas.WindowSizeChange();
                    ppcCanvas.Capture();
                }
                // A manual capture starts a new battle view, so the enemy selection counter and
                // the enemy name start over.
                if (isFullAuto)
                {
                    enemyOrder = -1;
                    enemyName = "";
                    // 前回処理を中止させる
                    if (tokenSourceEnemyParty != null) tokenSourceEnemyParty.Cancel();
                    // A read cancelled by a newer one throws OperationCanceledException out of the
                    // await; it is swallowed so the newer read carries on alone.
                    try
                    {
                        // The using statement disposes the source it created even though the field
                        // is set to null before the block ends, so clearing the field only marks
                        // that no read is running.
                        using (tokenSourceEnemyParty = new CancellationTokenSource())
                        {
                            // The own name is read before the team so that result reading can
                            // later tie a name plate to it.
                            myName = await ReadMyNameAsync().ConfigureAwait(true);
                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                // The canvas image is encoded to PNG in memory, and SetPokemons
                                // decodes it on a worker thread, so no WPF object is touched off
                                // the UI thread.
                                PPCCanvasToMemoryStream(ppcCanvas, memoryStream);
                                var token = tokenSourceEnemyParty.Token;
                                // ConfigureAwait(true) brings the method back to the UI thread,
                                // which DrawTexts needs for the canvas.
                                isReadEnemyParty = await Task.Run(() => { return SetPokemons(token, memoryStream, EnemyPokemons); }).ConfigureAwait(true);
                                DrawTexts(ppcCanvas, EnemyPokemons);
                            }
                            tokenSourceEnemyParty = null;
                        }
                    }
                    catch (OperationCanceledException)
                    { }
                }
            };
            // Manual own-team capture. The canvas is recaptured only while the window is visible,
            // but in full auto mode the team read still runs on whatever image the canvas holds.
            myPartyWindow.ppcCanvas.buttonCapture.Click += async (obj, args) =>
            {
                isSave = true;
                if (myPartyWindow.Visibility == Visibility.Visible)
                {
                    if (isFullAuto && Properties.Settings.Default.IsPartyPositionAuto)
                    {
                        double magnification = Properties.Settings.Default.ScreenRect.Width / 1920;
                        var reductionRect = new SimpleRect(0, 0, 0, 0)
                        {
                            X = Properties.Settings.Default.ScreenRect.Left + defaultSwshMyPartyRect.Left * magnification,
                            Y = Properties.Settings.Default.ScreenRect.Top + defaultSwshMyPartyRect.Top * magnification,
                            Width = defaultSwshMyPartyRect.Width * magnification,
                            Height = defaultSwshMyPartyRect.Height * magnification
                        };
                        myPartyWindow.ppcCanvas.WindowSizeChange(reductionRect);
                        myPartyWindow.ppcCanvas.Capture(reductionRect);
                    }
                    else
                    {
                        myPartyWindow.ppcCanvas.WindowSizeChange();
                        myPartyWindow.ppcCanvas.Capture();
                    }
                    // 書生の前回入力値を削除する
                    if (isFullAuto) myPartyWindow.ppcCanvas.canvasItems.Children.Clear();
                    // Ink and option marks are cleared on every recapture, but item icons only in
                    // full auto mode, so manually placed items survive a manual capture.
                    myPartyWindow.ppcCanvas.ClearInkCanvasAndOption();
                }
                if (isFullAuto)
                {
                    // Only the own counter starts over here; enemyName is left as it is.
                    myOrder = -1;
                    // 前回処理を中止させる
                    if (tokenSourceMyParty != null) tokenSourceMyParty.Cancel();
                    // Same pattern as the enemy read: the newest read cancels an older one, and a
                    // cancelled read ends silently.
                    try
                    {
                        using (tokenSourceMyParty = new CancellationTokenSource())
                        {
                            myName = await ReadMyNameAsync().ConfigureAwait(true);
                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                PPCCanvasToMemoryStream(myPartyWindow.ppcCanvas, memoryStream);
                                var token = tokenSourceMyParty.Token;
                                isReadMyParty = await Task.Run(() => { return SetPokemons(token, memoryStream, MyPokemons); }).ConfigureAwait(true);
                                DrawTexts(myPartyWindow.ppcCanvas, MyPokemons);
                            }
                            tokenSourceMyParty = null;
                        }
                    }
                    catch (OperationCanceledException)
                    { }
                }
            };
            // キャプチャー保存
            ppcCanvas.buttonSaveImage.Click += (obj, args) =>
            {
                // Both save buttons go through SaveImage, which decides from IsPictureMix whether
                // the two canvases are saved together.
                SaveImage(Properties.Resources.StringEnemyParty);
            };
            myPartyWindow.ppcCanvas.buttonSaveImage.Click += (obj, args) =>
            {
                SaveImage(Properties.Resources.StringMyParty);
            };
            // Hidden until full auto mode starts. Each of its two lists starts with one fixed
            // entry and is bound to its ListBox.
            fullAutoWindow = new FullAutoWindow { Visibility = Visibility.Hidden };
            fullAutoWindow.ReadPokemonNames.Add("ポケモン名");
            fullAutoWindow.listBoxPokemonName.ItemsSource = fullAutoWindow.ReadPokemonNames;
            fullAutoWindow.ReadMessages.Add("メッセージ");
            fullAutoWindow.listBoxMessage.ItemsSource = fullAutoWindow.ReadMessages;
            // Reset restarts recognition from scratch: message and result reading stop, and the
            // capture timer runs again at CaptureTime.
            fullAutoWindow.buttonReset.Click += (obj, args) =>
            {
                fullAutoWindow.AddMessage("リセットしました");
                dispatcherTimerMessage.Stop();
                dispatcherTimerBattleResult.Stop();
                dispatcherTimerCapture.Stop();
                dispatcherTimerCapture.Interval = new TimeSpan(0, 0, 0, 0, Properties.Settings.Default.CaptureTime);
                dispatcherTimerCapture.Start();
                fullAutoWindow.AddMessage("ポケモンの画像認識開始");
            };
            // 全自動入力選択時以外は、隠しメニューを非表示にする
            hiddenMenuGrid.Visibility = Visibility.Hidden;
            battleResultWindow = new BattleResultWindow { Visibility = Visibility.Hidden, DataContext = Properties.Settings.Default.BattleResultWindowRect };
            // 言語設定読み込み
            if (Properties.Settings.Default.Language == "") ComboBoxLanguage.SelectedIndex = 0;
            else ComboBoxLanguage.SelectedValue = Properties.Settings.Default.Language;
            // オプション項目読み取りを数値と連動
            Binding enemyModeBinding = new Binding("EnemyPartyMode")
            {
                Source = Properties.Settings.Default,
                Mode = BindingMode.TwoWay
            };
            // Two-way bindings keep each canvas's mode combo box and its setting in step, so
            // DrawPokemonOption, which reads the combo box, always sees the saved mode.
            ppcCanvas.comboBoxMode.SetBinding(Selector.SelectedIndexProperty, enemyModeBinding);
            Binding myModeBinding = new Binding("MyPartyMode")
            {
                Source = Properties.Settings.Default,
                Mode = BindingMode.TwoWay
            };
            myPartyWindow.ppcCanvas.comboBoxMode.SetBinding(Selector.SelectedIndexProperty, myModeBinding);
            // The save folder is recomputed at every start under the user's Documents folder,
            // replacing any stored value.
            Properties.Settings.Default.SaveFolderName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\PokemonPartyCaptureSwSh";
            // Each canvas takes its capture rectangle, title and background image file from the
            // settings before the background is loaded.
            ppcCanvas.CanvasHeight = Height;
            ppcCanvas.CaptureRect = Properties.Settings.Default.EnemyPartyCaptureRect;
            ppcCanvas.WindowTitle = Properties.Resources.StringEnemyParty;
            myPartyWindow.ppcCanvas.CanvasHeight = myPartyWindow.Height;
            myPartyWindow.ppcCanvas.CaptureRect = Properties.Settings.Default.MyPartyCaptureRect;
            myPartyWindow.ppcCanvas.WindowTitle = Properties.Resources.StringMyParty;
            ppcCanvas.FileName = Properties.Settings.Default.FileNameBackImageEnemyParty;
            myPartyWindow.ppcCanvas.FileName = Properties.Settings.Default.FileNameBackImageMyParty;
            ppcCanvas.ChangeBackImage();
            myPartyWindow.ppcCanvas.ChangeBackImage();
            // アイテム読み込み
            string language = Properties.Settings.Default.Language == "" ? "" : "." + Properties.Settings.Default.Language;
            // The language suffix picks the item file: an empty setting loads Item.xml, and a
            // setting of en loads Item.en.xml.
            try
            {
                var uri = new Uri($"pack://application:,,,/Resources/Item{language}.xml", UriKind.Absolute);
                var xmlDataProvider = new XmlDataProvider();
                xmlDataProvider.Source = uri;
                Binding menuItemBinding = new Binding()
                {
                    Source = xmlDataProvider,
                    XPath = "menus/menu"
                };
                // Both canvases share one binding to the menu elements of the same XML.
                ppcCanvas.menuPokeItem.SetBinding(ItemsControl.ItemsSourceProperty, menuItemBinding);
                myPartyWindow.ppcCanvas.menuPokeItem.SetBinding(ItemsControl.ItemsSourceProperty, menuItemBinding);
                // The same file is read again as XElement to fill ItemList. Entries without a uri
                // attribute, and those whose uri contains the Zクリスタル text, are left out. A
                // repeated name makes Add throw, and the empty catch then ends loading with the
                // entries added so far.
                var xElements = XElement.Load(Application.GetResourceStream(uri).Stream).Descendants("menu").ToList();
                foreach (var xElement in xElements)
                {
                    if (xElement.Attribute("uri") != null && xElement.Attribute("uri").Value.IndexOf("Zクリスタル") < 0)
                    {
                        ItemList.Add(xElement.Attribute("name").Value, new ItemClass(new Point(0, 0), xElement.Attribute("name").Value, xElement.Attribute("uri").Value));
                    }
                }
            }
            catch { }
            // 前回終了時のアイテム読み込み
            try
            {
                // Restores the item icons that Window_Closing stored from the own canvas, each at
                // its saved position. A failure stops the restore and keeps the icons already
                // added.
                if (Properties.Settings.Default.ItemClassList != null)
                {
                    foreach (var itemClass in Properties.Settings.Default.ItemClassList)
                    {
                        MenuItem _menuItem = new MenuItem();
                        System.Windows.Controls.Image _image = new System.Windows.Controls.Image();
                        BitmapImage _bitmapImage = new BitmapImage(new Uri(itemClass.Uri));
                        _image.Source = _bitmapImage;
                        _menuItem.Icon = _image;
                        myPartyWindow.ppcCanvas.AddItems(_menuItem, itemClass.Point.X, itemClass.Point.Y);
                    }
                }
            }
            catch { }
            // 対戦テキストを初期化
            DecisionItemClasses.Add(new DecisionItem("ふうせん", "ふうせん", "浮いている", false, ActionEnum.Item));
            // Hiragana and kanji spellings appear as separate entries, since message text may use
            // either. DecisionItem reads each entry through SearchText1, SearchText2, Item,
            // IsPositionChange and Action.
            DecisionItemClasses.Add(new DecisionItem("ふうせん", "ふうせん", "ういている", false, ActionEnum.Item));
            DecisionItemClasses.Add(new DecisionItem("ふうせん", "ふうせん", "割れた", false, ActionEnum.ItemLost));
            DecisionItemClasses.Add(new DecisionItem("ふうせん", "ふうせん", "われた", false, ActionEnum.ItemLost));
            DecisionItemClasses.Add(new DecisionItem("いのちのたま", "命が", "少し削られた", false, ActionEnum.Item));
            DecisionItemClasses.Add(new DecisionItem("いのちのたま", "いのちが", "すこしけずられた", false, ActionEnum.Item));
            DecisionItemClasses.Add(new DecisionItem("ゴツゴツメット", "ゴツゴツメットで", "", true, ActionEnum.Item));
            // Every result that can be drawn needs an entry here, because DrawCanvasBattleResult
            // looks the text up by key.
            battleEndTypeEnumDictionary.Add(BattleEndTypeEnum.None, "");
            battleEndTypeEnumDictionary.Add(BattleEndTypeEnum.Win, "WIN");
            battleEndTypeEnumDictionary.Add(BattleEndTypeEnum.Lose, "LOSE");
            battleEndTypeEnumDictionary.Add(BattleEndTypeEnum.Draw, "DRAW");
            battleEndTypeEnumDictionary.Add(BattleEndTypeEnum.Disconnect, "Disconnect");
            // 利用するフォルダを作成
            FileOperation.CreateFolders();
            // 全自動入力用のタイマー設定
            dispatcherTimerCapture.Interval = new TimeSpan(0, 0, 0, 0, Properties.Settings.Default.CaptureTime);
            // All three timers take the CaptureTime interval, but only the capture timer may start
            // here; the other two start after a team read.
            dispatcherTimerCapture.Tick += DispatcherTimerCapture_Tick;
            if (Properties.Settings.Default.IsAutoCapture) dispatcherTimerCapture.Start();
            dispatcherTimerMessage.Interval = new TimeSpan(0, 0, 0, 0, Properties.Settings.Default.CaptureTime);
            dispatcherTimerMessage.Tick += DispatcherTimerMessage_Tick;
            dispatcherTimerBattleResult.Interval = new TimeSpan(0, 0, 0, 0, Properties.Settings.Default.CaptureTime);
            dispatcherTimerBattleResult.Tick += DispatcherTimerBattleResult_Tick;
        }

        /// <summary>
        /// Builds the template list for full auto mode. It runs on a worker thread from
        /// MenuFullAuto_Click and returns false after a message box if anything throws, such as a
        /// missing element or fewer name rows than race rows.
        /// </summary>
        private bool LoadResources()
        {
            try
            {
                // データ読み取り
                var uri = new Uri("pack://application:,,,/Resources/race.xml", UriKind.Absolute);
                StreamResourceInfo raceListInfo = Application.GetResourceStream(uri);
                RaceList = XElement.Load(raceListInfo.Stream);
                // 図鑑名読み取り
                uri = new Uri("pack://application:,,,/Resources/pokemon_name.xml", UriKind.Absolute);
                StreamResourceInfo pokemonNameListInfo = Application.GetResourceStream(uri);
                var names = XElement.Load(pokemonNameListInfo.Stream).Elements("row").ToList();
                // Each row yields eight strings in a fixed order that the rest of the class
                // indexes by position.
                for (int i = 0; i < names.Count; i++)
                {
                    List<string> list = new List<string>();
                    list.Add(names[i].Element("id").Value);
                    list.Add(names[i].Element("japanese").Value);
                    list.Add(names[i].Element("english").Value);
                    list.Add(names[i].Element("german").Value);
                    list.Add(names[i].Element("french").Value);
                    list.Add(names[i].Element("korean").Value);
                    list.Add(names[i].Element("simplified").Value);
                    list.Add(names[i].Element("traditional").Value);
                    PokemonNamesList.Add(list);
                }
                // 別名読み取り
                uri = new Uri("pack://application:,,,/Resources/another_name.xml", UriKind.Absolute);
                StreamResourceInfo anotherNameListInfo = Application.GetResourceStream(uri);
                var anotherNames = XElement.Load(anotherNameListInfo.Stream).Elements("row").ToList();
                foreach (var anotherName in anotherNames) AnotherNamesList.Add(anotherName.Element("Japanese").Value);
                // Swshデータ
                var tempPokemonDataList = new List<PokemonData>();
                var SwRaceList = RaceList.Elements("row");
                // One entry per race row, or null when the row's picture can't be opened; the
                // nulls keep the indexes aligned with PokemonNamesList.
                foreach (var element in SwRaceList)
                {
                    var pokemonData = LoadPokemonData(element);
                    tempPokemonDataList.Add(pokemonData);
                }
                // Race rows and name rows are paired by position: row i keeps its names only when
                // both files give the same id at i. A row without a picture, or with a different
                // id at the same index, is left out.
                for (int i = 0; i < tempPokemonDataList.Count; i++)
                {
                    if (tempPokemonDataList[i] == null) continue;
                    if (tempPokemonDataList[i].Id != PokemonNamesList[i][0]) continue;
                    tempPokemonDataList[i].Names = PokemonNamesList[i];
                    PokemonDataList.Add(tempPokemonDataList[i]);
                }
                // string.Compare orders ids as text, so after Reverse the id 99 comes before 100.
                // GetMatchingPokemonSwsh takes the first template that passes the threshold in
                // this order.
                PokemonDataList.Sort((a, b) => string.Compare(a.Id, b.Id));
                PokemonDataList.Reverse();
                LoadCsvs();
            }
            catch
            {
                MessageBox.Show("問題が発生しました");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads a name-to-hash dictionary from JSON; any failure leaves PokemonHashList as it was.
        /// </summary>
        private void LoadPokemonHashJson()
        {
            try
            {
                var uri = new Uri("pack://application:,,,/Resources/pokemonImageHash.json", UriKind.Absolute);
                StreamResourceInfo imageHashListInfo = Application.GetResourceStream(uri);
                using (StreamReader sr = new StreamReader(imageHashListInfo.Stream))
                {
                    string json = sr.ReadToEnd();
                    PokemonHashList = JsonSerializer.Deserialize<Dictionary<string, string>>(json);
                }
            }
            catch { }
        }

        /// <summary>
        /// Turns one race row into a template entry whose Stream is the picture resource for its
        /// id. That stream stays open because every later match reads it. When the resource can't
        /// be opened, the row is recorded in CanNotReadList and null is returned.
        /// </summary>
        private PokemonData LoadPokemonData(XElement xElement)
        {
            // id, name and pokedex_number must exist: a missing one throws outside the try and
            // ends LoadResources with false. form is optional.
            string id = xElement.Element("id").Value;
            string name = xElement.Element("name").Value;
            string pokedexNumber = xElement.Element("pokedex_number").Value;
            string form = "";
            if (xElement.Element("form") != null)
            {
                form = xElement.Element("form").Value;
            }
            string gender = "";
            string ability = "";
            var uri = new Uri($"pack://application:,,,/Resources/PokemonPictures/Swsh/{id}.png", UriKind.Absolute);
            try
            {
                StreamResourceInfo receiveStream = Application.GetResourceStream(uri);
                return new PokemonData
                {
                    Id = id,
                    PokedexNumber = pokedexNumber,
                    Form = form,
                    Gender = gender,
                    Ability = ability,
                    Stream = receiveStream.Stream
                };
            }
            catch
            {
                CanNotReadList.Add(id + " " + name + " " + form);
            }
            return null;
        }

        /// <summary>
        /// Each tick tries the enemy ability banner, then the own one, then the message bands. A
        /// tick that draws an ability returns at once, so a message on screen at the same time is
        /// only read on a later tick.
        /// </summary>
        private async void DispatcherTimerMessage_Tick(object sender, EventArgs e)
        {
            // The capture timer is stopped once a team has been read, so this keeps message
            // reading from running while capture is still looking for a team.
            if (dispatcherTimerCapture.IsEnabled) return;
            // 特性を読み取り
            double magnification = Properties.Settings.Default.ScreenRect.Width / 1920;
            // For a 1280-wide area at (0, 0) the factor is 2/3, and the first enemy banner band
            // becomes (980, 313.3, 293.3, 53.3).
            Rect halfEnemyAbilityRect1 = new Rect(
                Properties.Settings.Default.ScreenRect.Left + defaultSwshHalfEnemyAbilityRect1.Left * magnification,
                Properties.Settings.Default.ScreenRect.Top + defaultSwshHalfEnemyAbilityRect1.Top * magnification,
                defaultSwshHalfEnemyAbilityRect1.Width * magnification,
                defaultSwshHalfEnemyAbilityRect1.Height * magnification);
            Rect halfEnemyAbilityRect2 = new Rect(
                Properties.Settings.Default.ScreenRect.Left + defaultSwshHalfEnemyAbilityRect2.Left * magnification,
                Properties.Settings.Default.ScreenRect.Top + defaultSwshHalfEnemyAbilityRect2.Top * magnification,
                defaultSwshHalfEnemyAbilityRect2.Width * magnification,
                defaultSwshHalfEnemyAbilityRect2.Height * magnification);
            Rect halfMyAbilityRect1 = new Rect(
                Properties.Settings.Default.ScreenRect.Left + defaultSwshHalfMyAbilityRect1.Left * magnification,
                Properties.Settings.Default.ScreenRect.Top + defaultSwshHalfMyAbilityRect1.Top * magnification,
                defaultSwshHalfMyAbilityRect1.Width * magnification,
                defaultSwshHalfMyAbilityRect1.Height * magnification);
            Rect halfMyAbilityRect2 = new Rect(
                Properties.Settings.Default.ScreenRect.Left + defaultSwshHalfMyAbilityRect2.Left * magnification,
                Properties.Settings.Default.ScreenRect.Top + defaultSwshHalfMyAbilityRect2.Top * magnification,
                defaultSwshHalfMyAbilityRect2.Width * magnification,
                defaultSwshHalfMyAbilityRect2.Height * magnification);
            if (Properties.Settings.Default.IsReadAbility)
            {
                string[] nameAndAbility = await ReadAbilityAsync(halfEnemyAbilityRect1, halfEnemyAbilityRect2, EnemyPokemons).ConfigureAwait(true);
                // Both parts must be non-empty. The name is matched only against members already
                // met in this battle, meaning those with a nickname or an order, and the tick
                // stops here only when a mark was drawn.
                if (nameAndAbility != null && nameAndAbility[0] != "" && nameAndAbility[1] != "")
                {
                    int index = GetPokemonFromComparedPokemonNameIndex(nameAndAbility[0], EnemyPokemons, true);
                    if (index >= 0)
                    {
                        if (DrawAbilityText(true, EnemyPokemons[index], nameAndAbility[1]) != PokemonOptionDrawEnum.CanNotDraw) return;
                    }
                }
                nameAndAbility = await ReadAbilityAsync(halfMyAbilityRect1, halfMyAbilityRect2, MyPokemons).ConfigureAwait(true);
                if (nameAndAbility != null && nameAndAbility[0] != "" && nameAndAbility[1] != "")
                {
                    int index = GetPokemonFromComparedPokemonNameIndex(nameAndAbility[0], MyPokemons, true);
                    if (index >= 0)
                    {
                        if (DrawAbilityText(false, MyPokemons[index], nameAndAbility[1]) != PokemonOptionDrawEnum.CanNotDraw) return;
                    }
                }
            }
            await ReadMessageAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// The ability is stored on the member only when it was drawn, so a reading that drew
        /// nothing doesn't block a later one.
        /// </summary>
        private PokemonOptionDrawEnum DrawAbilityText(bool isEnemy, PokemonData pokemonData, string ability)
        {
            PPCCanvas canvas = isEnemy ? ppcCanvas : myPartyWindow.ppcCanvas;
            PokemonOptionDrawEnum result = DrawPokemonOption(pokemonData, canvas, ActionEnum.Ability, ability);
            if (result != PokemonOptionDrawEnum.CanNotDraw)
            {
                pokemonData.Ability = ability;
            }
            return result;
        }

        /// <summary>
        /// Reads a battle message in two passes. The first reads both message bands as Japanese,
        /// parses the lines and looks the name up. If that fails, everything but the name is
        /// painted over, the two bands are stacked, and the name alone is cut out and read again in
        /// seven languages. Returns true when a member was set.
        /// </summary>
        private async Task<bool> ReadMessageAsync()
        {
            // メッセージを読み取り
            double magnification = Properties.Settings.Default.ScreenRect.Width / 1920;
            Rect reductionHalfMessageRect1Mag = new Rect(
                Properties.Settings.Default.ScreenRect.Left + defaultSwshHalfMessageRect1.Left * magnification,
                Properties.Settings.Default.ScreenRect.Top + defaultSwshHalfMessageRect1.Top * magnification,
                defaultSwshHalfMessageRect1.Width * magnification,
                defaultSwshHalfMessageRect1.Height * magnification);
            Rect reductionHalfMessageRect2Mag = new Rect(
                Properties.Settings.Default.ScreenRect.Left + defaultSwshHalfMessageRect2.Left * magnification,
                Properties.Settings.Default.ScreenRect.Top + defaultSwshHalfMessageRect2.Top * magnification,
                defaultSwshHalfMessageRect2.Width * magnification,
                defaultSwshHalfMessageRect2.Height * magnification);
            // Each band bitmap is the band size times ResizeNumber plus MessageMargin on each
            // side. At 1920 wide, with ResizeNumber 1 and MessageMargin 10, band 1 becomes
            // 1620×100. The OCR reads these bitmaps, so its word boxes fall on them for the
            // second try below.
            using Bitmap reductionBitmap1 = new Bitmap(
                    (int)(reductionHalfMessageRect1Mag.Width * Properties.Settings.Default.ResizeNumber + Properties.Settings.Default.MessageMargin * 2),
                    (int)(reductionHalfMessageRect1Mag.Height * Properties.Settings.Default.ResizeNumber + Properties.Settings.Default.MessageMargin * 2),
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using Bitmap reductionBitmap2 = new Bitmap(
                    (int)(reductionHalfMessageRect2Mag.Width * Properties.Settings.Default.ResizeNumber + Properties.Settings.Default.MessageMargin * 2),
                    (int)(reductionHalfMessageRect2Mag.Height * Properties.Settings.Default.ResizeNumber + Properties.Settings.Default.MessageMargin * 2),
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // Both bands must be read: a failed screen copy on either ends the tick with false.
            OcrResult ocrResult1 = await BitmapToTextAsync(reductionHalfMessageRect1Mag, false, reductionBitmap1).ConfigureAwait(true);
            OcrResult ocrResult2 = await BitmapToTextAsync(reductionHalfMessageRect2Mag, false, reductionBitmap2).ConfigureAwait(true);
            if (ocrResult1 == null || ocrResult2 == null) return false;
            if (ocrResult1.Text == "" && ocrResult2.Text == "") return false;
            List<OcrLine> newLines = new List<OcrLine>();
            foreach (OcrLine ocrLine in ocrResult1.Lines) newLines.Add(ocrLine);
            foreach (OcrLine ocrLine in ocrResult2.Lines) newLines.Add(ocrLine);
            if (newLines.Count <= 0) return false;
            // An empty first line is reported to the user as an OCR setup problem and ends the
            // read.
            if (newLines[0].Text == "")
            {
                fullAutoWindow.AddMessage("1行目が読み取れませんでした｡\n縮小率や余白を調整してください｡");
                return false;
            }
            bool isEnemy; // 敵＝プレイヤー１
            ActionEnum action;
            string option;
            // isEnemy, action and option all come from the message parse. The lookup below may
            // flip isEnemy when a nickname belongs to the other side.
            string realPokemonName = CutOutPokemonName(newLines, out isEnemy, out action, out option);
            if (realPokemonName == null || realPokemonName == "") return false;
            PokemonData pokemon = GetPokemonFromTestPokemonName(realPokemonName, ref isEnemy, action);
            // SetPokemon also sets activePokemon, whose Nickname is logged next.
            if (SetPokemon(pokemon, isEnemy, action, option))
            {
                fullAutoWindow.AddReadMessage(isEnemy, action, activePokemon.Nickname, option);
                return true;
            }
            // The first pass failed, so the raw name is logged before the second try.
            fullAutoWindow.AddReadPokemonName(realPokemonName);
            using (Graphics reductionGraphics1 = Graphics.FromImage(reductionBitmap1))
            using (Graphics reductionGraphics2 = Graphics.FromImage(reductionBitmap2))
            using (Bitmap combineBitmap = new Bitmap(
                    reductionBitmap1.Width,
                    reductionBitmap1.Height + reductionBitmap2.Height,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            using (Graphics combineGraphics = Graphics.FromImage(combineBitmap))
            using (MemoryStream processingmemoryStream = new MemoryStream())
            {
                // 見つかったポケモン名を削除する
                var nameRectangle1 = FillExceptPokemonName(ocrResult1, reductionBitmap1, reductionGraphics1, realPokemonName);
                // Each call leaves only the name area visible on its band and returns that area's
                // bounds in band pixels.
                var nameRectangle2 = FillExceptPokemonName(ocrResult2, reductionBitmap2, reductionGraphics2, realPokemonName);
                // bitmap1,2を合成する
                combineGraphics.DrawImage(reductionBitmap1, 0, 0);
                combineGraphics.DrawImage(reductionBitmap2, 0, reductionBitmap1.Height);
                GraphicsPath graphicsPath = new GraphicsPath();
                graphicsPath.AddRectangle(nameRectangle1);
                // Band 2 sits below band 1 in the stacked image, so its rectangle moves down by
                // band 1's height. With a 1620×100 band 1, a name at y 20 in band 2 lands at y
                // 120.
                nameRectangle2.Y = nameRectangle2.Y + reductionBitmap1.Height;
                graphicsPath.AddRectangle(nameRectangle2);
                // The union of both name rectangles; when the name was found on both lines, this
                // covers both parts.
                var rectangle = graphicsPath.GetBounds();
                // The cut-out gets PokemonNameMargin on every side, filled with the stacked
                // image's top-left colour, and the name area is copied into the middle at 1:1.
                using (Bitmap cutOutBitmap = new Bitmap(
                    (int)rectangle.Width + Properties.Settings.Default.PokemonNameMargin * 2,
                    (int)rectangle.Height + Properties.Settings.Default.PokemonNameMargin * 2))
                using (Graphics cutOutGraphics = Graphics.FromImage(cutOutBitmap))
                {
                    RectangleF r = new RectangleF(
                        Properties.Settings.Default.PokemonNameMargin,
                        Properties.Settings.Default.PokemonNameMargin,
                        rectangle.Width,
                        rectangle.Height);
                    System.Drawing.Color backgroundColor = combineBitmap.GetPixel(0, 0);
                    cutOutGraphics.FillRectangle(new SolidBrush(backgroundColor),
                        0, 0, cutOutBitmap.Width, cutOutBitmap.Height);
                    cutOutGraphics.DrawImage(combineBitmap, r, rectangle, GraphicsUnit.Pixel);
                    cutOutBitmap.Save(processingmemoryStream, System.Drawing.Imaging.ImageFormat.Png);
                    // ConvertToRandomAccessStreamAsync reads the stream whole, so its position
                    // after Save doesn't matter.
                    pokemon = await GetDecisionPokemonAsync(processingmemoryStream, realPokemonName, isEnemy, action).ConfigureAwait(true);
                    if (SetPokemon(pokemon, isEnemy, action, option))
                    {
                        fullAutoWindow.AddReadMessage(isEnemy, action, activePokemon.Nickname, option);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false for null or for a slot that Reset emptied. The active Pokémon is set and
        /// drawn first. The data window is
        /// updated only when it is empty or shows a different English name (Names[2], lower-cased),
        /// and the return value is the result of that update.
        /// </summary>
        private bool SetPokemon(PokemonData pokemon, bool isEnemy, ActionEnum action, string option = "")
        {
            if (pokemon == null || pokemon.Names.Count == 0) return false;
            SetActivePokemonAndDrawOption(isEnemy, pokemon, action, option);
            bool result = false;
            // A send-out adds the member through AddPokemon. Any other action, including the
            // ActionEnum.None calls made after a team read, goes through SetDataWindow.
            if (isEnemy)
            {
                if (action == ActionEnum.SentOut)
                {
                    if (fullAutoWindow.enemyDataWindow.pokemon == null || pokemon.Names[2].ToLower() != fullAutoWindow.enemyDataWindow.pokemon.Name)
                        result = fullAutoWindow.enemyDataWindow.AddPokemon(enemyActivePokemon.Id);
                }
                else
                {
                    if (fullAutoWindow.enemyDataWindow.pokemon == null || pokemon.Names[2].ToLower() != fullAutoWindow.enemyDataWindow.pokemon.Name)
                        result = fullAutoWindow.enemyDataWindow.SetDataWindow(enemyActivePokemon.Id);
                }
            }
            else
            {
                if (action == ActionEnum.SentOut)
                {
                    if (fullAutoWindow.myDataWindow.pokemon == null || pokemon.Names[2].ToLower() != fullAutoWindow.myDataWindow.pokemon.Name)
                        result = fullAutoWindow.myDataWindow.AddPokemon(myActivePokemon.Id);
                }
                else
                {
                    if (fullAutoWindow.myDataWindow.pokemon == null || pokemon.Names[2].ToLower() != fullAutoWindow.myDataWindow.pokemon.Name)
                        result = fullAutoWindow.myDataWindow.SetDataWindow(myActivePokemon.Id);
                }
            }
            return result;
        }

        /// <summary>
        /// Maps a name read from a message to a slot. Send-outs match the species names of the
        /// given side. Other actions match nicknames, trying the given side first and then the
        /// other, and leave isEnemy on the side where the match was found. Returns null when
        /// nothing matches.
        /// </summary>
        private PokemonData GetPokemonFromTestPokemonName(string testPokemonName, ref bool isEnemy, ActionEnum action)
        {
            // ポケモンを図鑑番号形式に変換
            PokemonData pokemon = null;
            PokemonData enemyPokemon = null;
            PokemonData myPokemon = null;
            if (action == ActionEnum.SentOut)
            {
                if (isEnemy)
                {
                    var index = GetPokemonFromComparedPokemonNameIndex(testPokemonName, EnemyPokemons);
                    if (index >= 0) pokemon = EnemyPokemons[index];
                }
                else
                {
                    // An own send-out is matched only while IsMyPartyWindowOpen is true; otherwise
                    // the result is null.
                    if (!Properties.Settings.Default.IsMyPartyWindowOpen) return null;
                    var index = GetPokemonFromComparedPokemonNameIndex(testPokemonName, MyPokemons);
                    if (index >= 0) pokemon = MyPokemons[index];
                }
            }
            else
            {
                // ニックネームで処理を行う場合はニックネームを図鑑番号に変換
                if (isEnemy)
                {
                    // Nicknames are set by earlier send-outs, so only members already named in
                    // this battle can match here.
                    enemyPokemon = GetPokemonFromComparedNickName(testPokemonName, EnemyPokemons);
                    if (enemyPokemon == null)
                    {
                        // isEnemy is flipped for the search of the other side and flipped back
                        // when that also fails, so a null result leaves the caller's side
                        // unchanged.
                        isEnemy = !isEnemy;
                        myPokemon = GetPokemonFromComparedNickName(testPokemonName, MyPokemons);
                        if (myPokemon == null) isEnemy = !isEnemy;
                    }
                }
                else
                {
                    myPokemon = GetPokemonFromComparedNickName(testPokemonName, MyPokemons);
                    if (myPokemon == null)
                    {
                        isEnemy = !isEnemy;
                        enemyPokemon = GetPokemonFromComparedNickName(testPokemonName, EnemyPokemons);
                        if (enemyPokemon == null) isEnemy = !isEnemy;
                    }
                }
                if (enemyPokemon != null && myPokemon == null) pokemon = enemyPokemon;
                else if (enemyPokemon == null && myPokemon != null) pokemon = myPokemon;
                else if (enemyPokemon != null && myPokemon != null)
                {
                    fullAutoWindow.AddMessage("敵味方の区別がつきません!");
                    pokemon = null;
                }
            }
            return pokemon;
        }

        /// <summary>
        /// Runs during a battle once team recognition has stopped. A result is only decided when
        /// the LOSE image is found in the result band and one name plate can be tied to a known
        /// player name. Otherwise the next tick tries again, until 20 seconds after the first
        /// tick that found the image, when None is recorded.
        /// </summary>
        private async void DispatcherTimerBattleResult_Tick(object sender, EventArgs e)
        {
            double magnification = Properties.Settings.Default.ScreenRect.Width / 1920;
            BattleEndTypeEnum battleEndType = BattleEndTypeEnum.None;
            // 勝敗判定を読み取り
            Rect reductionWinToLoseRect = new Rect(
                Properties.Settings.Default.ScreenRect.Left + defaultWinToLoseRect.Left * magnification,
                Properties.Settings.Default.ScreenRect.Top + defaultWinToLoseRect.Top * magnification,
                defaultWinToLoseRect.Width * magnification,
                defaultWinToLoseRect.Height * magnification);
            Rect reductionPlayerNameRect1 = new Rect(
                Properties.Settings.Default.ScreenRect.Left + defaultSwshPlayerNameRect1.Left * magnification,
                Properties.Settings.Default.ScreenRect.Top + defaultSwshPlayerNameRect1.Top * magnification,
                defaultSwshPlayerNameRect1.Width * magnification,
                defaultSwshPlayerNameRect1.Height * magnification);
            Rect reductionPlayerNameRect2 = new Rect(
                Properties.Settings.Default.ScreenRect.Left + defaultSwshPlayerNameRect2.Left * magnification,
                Properties.Settings.Default.ScreenRect.Top + defaultSwshPlayerNameRect2.Top * magnification,
                defaultSwshPlayerNameRect2.Width * magnification,
                defaultSwshPlayerNameRect2.Height * magnification);
            // LOSE.png is the only template. The half of the band it appears on, compared with the
            // half holding the enemy's name plate, decides the result.
            var loseUrl = new Uri($"pack://application:,,,/Resources/LOSE.png", UriKind.Absolute);
            // 勝敗を数値化するために、rectをビットマップ化し、マッチングで必要な情報を取り出す
            using (Bitmap winToLoseBitmap = new Bitmap(
                    (int)reductionWinToLoseRect.Width,
                    (int)reductionWinToLoseRect.Height,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            using (MemoryStream winToLoseStream = new MemoryStream())
            using (Graphics graphics = Graphics.FromImage(winToLoseBitmap))
            {
                CopyFromScreen(winToLoseBitmap, graphics, reductionWinToLoseRect);
                StreamResourceInfo loseStreamInfo = Application.GetResourceStream(loseUrl);
                winToLoseBitmap.Save(winToLoseStream, System.Drawing.Imaging.ImageFormat.Png);
                // loseRect is in pixels of the result band, so its Left is later compared with
                // half the band width.
                SimpleRect loseRect = TemplateMatchingToSimpleRect(loseStreamInfo.Stream, winToLoseStream, Properties.Settings.Default.PokemonPictureThreshold);
                if (loseRect == null) return;
                // The 20 seconds count from the first tick that found the image, anew each battle.
                if (!stopwatch.IsRunning) stopwatch.Restart();
                OcrResult ocrResultPlayerName1 = await BitmapToTextAsync(reductionPlayerNameRect1, false).ConfigureAwait(true);
                OcrResult ocrResultPlayerName2 = await BitmapToTextAsync(reductionPlayerNameRect2, false).ConfigureAwait(true);
                double loseX = -1;
                // Tolerance is about half the expected name length, rounded down, for example 3
                // for a 6-character enemyName. An empty name never matches, because CompareString
                // returns 1000 for it; a plate the OCR could not read counts as empty.
                if (CompareString(ocrResultPlayerName1?.Text.Replace(" ", "") ?? "", enemyName) <= enemyName.Length / 2)
                {
                    loseX = reductionPlayerNameRect1.Left;
                }
                else if (CompareString(ocrResultPlayerName2?.Text.Replace(" ", "") ?? "", enemyName) <= enemyName.Length / 2)
                {
                    loseX = reductionPlayerNameRect2.Left;
                }
                // Without an enemy-name match, the own name decides: the own name on plate 1 puts
                // the enemy on plate 2, and the reverse. Either way loseX ends up as the left edge
                // of the enemy's plate, or -1.
                if (loseX < 0)
                {
                    if (CompareString(ocrResultPlayerName1?.Text.Replace(" ", "") ?? "", myName) <= myName.Length / 2)
                    {
                        loseX = reductionPlayerNameRect2.Left;
                    }
                    else if (CompareString(ocrResultPlayerName2?.Text.Replace(" ", "") ?? "", myName) <= myName.Length / 2)
                    {
                        loseX = reductionPlayerNameRect1.Left;
                    }
                }
                // With no plate tied to a name the result stays None, and the tick goes on to the
                // 20-second give-up below.
                if (loseX < 0 || loseRect.Left < 0) battleEndType = BattleEndTypeEnum.None;
                else if (loseX < Properties.Settings.Default.ScreenRect.Left + Properties.Settings.Default.ScreenRect.Width / 2 &&
                    loseRect.Left < reductionWinToLoseRect.Width / 2) battleEndType = BattleEndTypeEnum.Win;
                else if (loseX > Properties.Settings.Default.ScreenRect.Left + Properties.Settings.Default.ScreenRect.Width / 2 &&
                    loseRect.Left > reductionWinToLoseRect.Width / 2) battleEndType = BattleEndTypeEnum.Win;
                else battleEndType = BattleEndTypeEnum.Lose;
            }
            // Win when the LOSE image lies on the same half as the enemy's plate. At 1920 wide
            // from x 0, plate 1 starts at 90, left of the 960 midline; a LOSE found at x 200 of
            // the 1400-wide band is left of 700, so the result is Win, and at x 900 it would be
            // Lose.
            if (battleEndType != BattleEndTypeEnum.None)
            {
                BattleEnd(battleEndType);
                stopwatch.Stop();
                dispatcherTimerBattleResult.Stop();
                fullAutoWindow.AddMessage("勝敗判定読み取り停止");
            }
            // Gives up after 20 seconds on stopwatch and records battleEndType, which is None
            // here, so one tick records the battle at most once.
            else if (stopwatch.ElapsedMilliseconds > 20 * 1000)
            {
                BattleEnd(battleEndType);
                stopwatch.Stop();
                dispatcherTimerBattleResult.Stop();
                fullAutoWindow.AddMessage("時間経過により勝敗判定読み取り停止");
            }
        }

        /// <summary>
        /// Writes the result text near the top-right corner: on the own canvas when that window is
        /// open, otherwise on the enemy canvas.
        /// </summary>
        private void DrawCanvasBattleResult(BattleEndTypeEnum battleEndTypeEnum)
        {
            if (Properties.Settings.Default.IsMyPartyWindowOpen)
            {
                myPartyWindow.ppcCanvas.DrawText(myPartyWindow.ppcCanvas.ActualWidth - 20, 10, battleEndTypeEnumDictionary[battleEndTypeEnum], 16, Colors.Black, true);
            }
            else
            {
                ppcCanvas.DrawText(ppcCanvas.ActualWidth - 20, 10, battleEndTypeEnumDictionary[battleEndTypeEnum], 16, Colors.Black, true);
            }
        }

        /// <summary>
        /// Records pokemon as the active member of its side and of the battle, renames its label to
        /// the nickname and draws the mark for action. Returns what DrawPokemonOption gave for the
        /// action's own mark, or CanNotDraw for item exchanges and for own-side item events.
        /// </summary>
        private PokemonOptionDrawEnum SetActivePokemonAndDrawOption(bool isEnemy, PokemonData pokemon, ActionEnum action, string option = "")
        {
            var result = PokemonOptionDrawEnum.CanNotDraw;
            PPCCanvas ppcCanvas;
            if (isEnemy)
            {
                ppcCanvas = this.ppcCanvas;
                enemyActivePokemon = pokemon;
            }
            else
            {
                ppcCanvas = this.myPartyWindow.ppcCanvas;
                myActivePokemon = pokemon;
            }
            activePokemon = pokemon;
            // 発見したポケモン名を確定のため名前を図鑑のニックネームに書き直す
            if (pokemon.ThumbName != null)
            {
                // DrawTexts labels the member with Names[1]. Once a message fixes the nickname,
                // which may come from another language column, the label takes it and moves to the
                // picture's centre x, 8 px above its top.
                var pokemonTextBlock = (TextBlock)pokemon.ThumbName.Template.FindName("text", pokemon.ThumbName);
                if (pokemonTextBlock != null && pokemonTextBlock.Text != pokemon.Nickname && pokemon.Nickname != "")
                {
                    pokemonTextBlock.Text = pokemon.Nickname;
                    Canvas.SetLeft(pokemonTextBlock, pokemon.Rect.Left + pokemon.Rect.Width / 2);
                    Canvas.SetTop(pokemonTextBlock, pokemon.Rect.Top - 8);
                }
            }
            // オプションを描画
            if (action == ActionEnum.SentOut)
            {
                result = DrawPokemonOption(pokemon, ppcCanvas, action, option);
                // Order is given only when the send-out mark was drawn, and DrawPokemonOption
                // draws it only while Order < 0, so a member sent out again keeps its first
                // number. With enemyOrder at -1, the first send-out gets 0 and the next gets 1.
                if (isEnemy)
                {
                    // 選出表示ではじめてフォーカスしたポケモンをオーダーIDを設定する
                    if (result != PokemonOptionDrawEnum.CanNotDraw)
                    {
                        enemyOrder++;
                        pokemon.Order = enemyOrder;
                    }
                }
                else
                {
                    if (result != PokemonOptionDrawEnum.CanNotDraw)
                    {
                        myOrder++;
                        pokemon.Order = myOrder;
                    }
                }
            }
            else if (action == ActionEnum.Down)
            {
                // For a down message about a member whose send-out was missed, a send-out mark and
                // an order are given first, then the down mark. IsDown is then set, so the cross
                // is drawn only once.
                result = DrawPokemonOption(pokemon, ppcCanvas, ActionEnum.SentOut, option);
                if (result != PokemonOptionDrawEnum.CanNotDraw)
                {
                    if (isEnemy)
                    {
                        enemyOrder++;
                        pokemon.Order = enemyOrder;
                    }
                    else
                    {
                        myOrder++;
                        pokemon.Order = myOrder;
                    }
                }
                result = DrawPokemonOption(pokemon, ppcCanvas, action, option);
                if (result != PokemonOptionDrawEnum.CanNotDraw)
                {
                    pokemon.IsDown = true;
                }
            }
            else if (action == ActionEnum.Item)
            {
                // Item and lost-item marks are drawn only for the enemy side; for the own side the
                // result stays CanNotDraw.
                if (isEnemy)
                {
                    result = DrawPokemonOption(pokemon, ppcCanvas, action, option);
                }
            }
            else if (action == ActionEnum.ItemLost)
            {
                if (isEnemy)
                {
                    result = DrawPokemonOption(pokemon, ppcCanvas, action, option);
                }
            }
            else if (action == ActionEnum.ItemGetAndLost)
            {
                // An exchange draws on both canvases: the item as gained on one side's active
                // member and as lost on the other's. With isEnemy false, the enemy side gains.
                if (!isEnemy)
                {
                    DrawPokemonOption(enemyActivePokemon, this.ppcCanvas, ActionEnum.Item, option);
                    DrawPokemonOption(myActivePokemon, this.myPartyWindow.ppcCanvas, ActionEnum.ItemLost, option);
                }
                else
                {
                    DrawPokemonOption(myActivePokemon, this.myPartyWindow.ppcCanvas, ActionEnum.Item, option);
                    DrawPokemonOption(enemyActivePokemon, this.ppcCanvas, ActionEnum.ItemLost, option);
                }
            }
            return result;
        }

        /// <summary>
        /// Copies rect from the screen, pads it with MessageMargin on every side using the colour
        /// at (2,2), and runs Japanese OCR. Returns null when the screen copy fails. A 1600×80 band
        /// with MessageMargin 10 becomes 1620×100. Given reductionBitmap, the copy is scaled to fill
        /// it inside the margins, and the OCR reads that bitmap, which the caller keeps.
        /// </summary>
        private async Task<OcrResult> BitmapToTextAsync(Rect rect, bool isGrayScale = false, Bitmap reductionBitmap = null)
        {
            // The using chain wraps the if: when the screen copy fails, the inner usings and block
            // are skipped and the method returns null. A null ownBitmap in a using is allowed and
            // is simply not disposed.
            using (Bitmap bitmap = new Bitmap((int)rect.Width, (int)rect.Height,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            if (CopyFromScreen(bitmap, graphics, rect))
            using (Bitmap ownBitmap = reductionBitmap != null ? null : new Bitmap(bitmap.Width + Properties.Settings.Default.MessageMargin * 2, bitmap.Height + Properties.Settings.Default.MessageMargin * 2))
            using (Graphics resizeGraphics = Graphics.FromImage(reductionBitmap ?? ownBitmap))
            using (var memoryStream = new MemoryStream())
            {
                Bitmap resizeBitmap = reductionBitmap ?? ownBitmap;
                Rectangle screenRectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                Rectangle moveRectangle = new Rectangle(Properties.Settings.Default.MessageMargin, Properties.Settings.Default.MessageMargin,
                    resizeBitmap.Width - Properties.Settings.Default.MessageMargin * 2, resizeBitmap.Height - Properties.Settings.Default.MessageMargin * 2);
                // The colour just inside the band's corner fills the whole target first, so the
                // margin matches the band's background.
                System.Drawing.Color backgroundColor = bitmap.GetPixel(2, 2);
                resizeGraphics.FillRectangle(new SolidBrush(backgroundColor), 0, 0, resizeBitmap.Width, resizeBitmap.Height);
                resizeGraphics.DrawImage(bitmap, moveRectangle, screenRectangle, GraphicsUnit.Pixel);
                // The padded image goes through PNG and a WinRT stream because the OCR engine
                // takes a SoftwareBitmap.
                resizeBitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                using (var randomAccessStream = await ConvertToRandomAccessStreamAsync(memoryStream).ConfigureAwait(true))
                using (var softwareBitmap = await LoadImageAsync(randomAccessStream).ConfigureAwait(true))
                {
                    return await GetOcrResultAsync(softwareBitmap, new Language("ja")).ConfigureAwait(true);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the two-line ability banner. Line one gives the member's name with spaces and の
        /// removed, and line two gives the ability with spaces removed. Returns null when a band
        /// can't be copied, fewer than two lines come back, the first line is empty or the ability
        /// is shorter than two characters.
        /// </summary>
        private async Task<string[]> ReadAbilityAsync(Rect rect1, Rect rect2, PokemonData[] pokemons)
        {
            string[] nameAndAbility = new string[2] { "", "" };
            OcrResult ocrResult1 = await BitmapToTextAsync(rect1, false).ConfigureAwait(true);
            OcrResult ocrResult2 = await BitmapToTextAsync(rect2, false).ConfigureAwait(true);
            if (ocrResult1 == null || ocrResult2 == null) return null;
            // Lines from both bands are joined, band 1 first, so the name line comes before the
            // ability line.
            List<OcrLine> newLines = new List<OcrLine>();
            foreach (OcrLine ocrLine in ocrResult1.Lines) newLines.Add(ocrLine);
            foreach (OcrLine ocrLine in ocrResult2.Lines) newLines.Add(ocrLine);
            if (newLines.Count < 2) return null;
            if (newLines[0].Text == "") return null;
            string possibleAbility = newLines[1].Text.Replace(" ", "");
            if (possibleAbility.Length >= 2)
            {
                nameAndAbility[0] = newLines[0].Text.Replace(" ", "").Replace("の", "");
                nameAndAbility[1] = possibleAbility;
                return nameAndAbility;
            }
            return null;
        }

        /// <summary>
        /// Works out item events from tokens that CutOutPokemonName has already split and filtered,
        /// so every token has at least two characters. Sets isEnemy, action and option, and returns
        /// the token naming the member, or null. Fixed patterns from DecisionItemClasses are tried
        /// before the closest ItemList name.
        /// </summary>
        private string DecisionItem(List<string> newTexts, ref bool isEnemy, ref ActionEnum action, ref string option)
        {
            if (newTexts.Count() < 2) return null;
            int startNum = 1;
            // A first token near either enemy prefix, or near enemyName, marks an enemy message,
            // and the member's name is then token 1 instead of token 0. Tolerances are half the
            // length rounded down: 1 for the three-character prefix and 2 for the four-character
            // one.
            if (LevenshteinDistance.Compute(newTexts[0], "相手の") <= "相手の".Length / 2 ||
                LevenshteinDistance.Compute(newTexts[0], "あいての") <= "あいての".Length / 2 ||
                LevenshteinDistance.Compute(newTexts[0], enemyName) <= enemyName.Length / 2)
            {
                isEnemy = true;
                startNum = 2;
            }
            else
            {
                isEnemy = false;
            }
            // Three whole-message flags change how a found item is read: isFrisk swaps sides,
            // isStealEat makes the event an exchange and isKnockOff makes it a loss.
            bool isFrisk = false; // おみとおし
            foreach (string text in newTexts)
            {
                if (LevenshteinDistance.Compute(text, "おみとおしだ") <= "おみとおしだ".Length / 2 ||
                    LevenshteinDistance.Compute(text, "お見通しだ") <= "お見通しだ".Length / 2)
                {
                    isFrisk = true;
                    break;
                }
            }
            bool isStealEat = false; // ついばむ
            foreach (string text in newTexts)
            {
                if (LevenshteinDistance.Compute(text, "うばいとった") <= "うばいとった".Length / 2 ||
                    LevenshteinDistance.Compute(text, "奪い取った") <= "奪い取った".Length / 2)
                {
                    isStealEat = true;
                    break;
                }
            }
            bool isKnockOff = false; // はたきおとす
            foreach (string text in newTexts)
            {
                if (LevenshteinDistance.Compute(text, "はたきおとした") <= "はたきおとした".Length / 2 ||
                    LevenshteinDistance.Compute(text, "はたき落とした") <= "はたき落とした".Length / 2)
                {
                    isKnockOff = true;
                    break;
                }
            }

            // Tokens are scanned from startNum; the first token that meets a pattern or an item
            // name decides.
            for (int i = startNum; i < newTexts.Count; i++)
            {
                // Fixed patterns are skipped for isFrisk and isStealEat messages, whose item must
                // come from ItemList. SearchText1 is matched against the current token and
                // SearchText2 against the last token, and an empty SearchText2 matches anything.
                if (!isFrisk && !isStealEat)
                {
                    foreach (DecisionItem decisionItem in DecisionItemClasses)
                    {
                        if (LevenshteinDistance.Compute(newTexts[i], decisionItem.SearchText1) <= decisionItem.SearchText1.Length / 2)
                        {
                            if (LevenshteinDistance.Compute(newTexts.Last(), decisionItem.SearchText2) <= decisionItem.SearchText2.Length / 2 || decisionItem.SearchText2 == "")
                            {
                                action = decisionItem.Action;
                                option = decisionItem.Item;
                                if (isEnemy)
                                {
                                    // An IsPositionChange pattern is about the other side's active
                                    // member, so the side flips and that member's nickname is
                                    // returned.
                                    if (decisionItem.IsPositionChange)
                                    {
                                        isEnemy = !isEnemy;
                                        return myActivePokemon.Nickname;
                                    }
                                    else return newTexts[1];
                                }
                                else
                                {
                                    if (decisionItem.IsPositionChange)
                                    {
                                        isEnemy = !isEnemy;
                                        return enemyActivePokemon.Nickname;
                                    }
                                    else return newTexts[0];
                                }
                            }
                        }
                    }
                }
                // The token's last character is dropped before comparing with each item name, so a
                // 6-character token is compared by its first 5. The nearest name wins, ties keep
                // the first in ItemList order, and only a distance of 0 or 1 is accepted.
                int maxCompareNum = 1000;
                string compareItemName = "";
                foreach (var keyValue in ItemList)
                {
                    var compareNum = CompareString(newTexts[i].Substring(0, newTexts[i].Length - 1), keyValue.Value.Name);
                    if (compareNum < maxCompareNum)
                    {
                        maxCompareNum = compareNum;
                        compareItemName = keyValue.Value.Name;
                    }
                }
                if (maxCompareNum < 2)
                {
                    action = ActionEnum.Item;
                    option = compareItemName;
                    if (isFrisk)
                    {
                        // isFrisk needs at least three tokens. After the swap, the name is token 1
                        // for the enemy and token 2 for the own side.
                        if (newTexts.Count() < 3) return null;
                        isEnemy = !isEnemy;
                        if (isEnemy) return newTexts[1];
                        else return newTexts[2];
                    }
                    else if (isStealEat)
                    {
                        action = ActionEnum.ItemGetAndLost;
                        // The last two characters are cut off the name token, so a 5-character
                        // token gives its first 3.
                        if (isEnemy) return newTexts[1].Substring(0, newTexts[1].Length - 2);
                        else return newTexts[0].Substring(0, newTexts[0].Length - 2);
                    }
                    else if (isKnockOff)
                    {
                        action = ActionEnum.ItemLost;
                        if (isEnemy) return newTexts[1];
                        else
                        {
                            // An own-side loss needs more than three tokens and takes the third
                            // from the last. With fewer tokens nothing is returned here, and the
                            // scan moves on to the next token.
                            if (newTexts.Count > 3) return newTexts[newTexts.Count - 3];
                        }
                    }
                    else
                    {
                        if (isEnemy) return newTexts[1];
                        else return newTexts[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Fills bitmap from the screen area starting at rect's top-left, truncated to whole
        /// pixels; the bitmap's own size decides how much is copied. Any exception gives false,
        /// which callers treat as no reading.
        /// </summary>
        private bool CopyFromScreen(Bitmap bitmap, Graphics graphics, Rect rect)
        {
            try
            {
                IntPtr hbitmap = bitmap.GetHbitmap();
                graphics.CopyFromScreen((int)rect.Left, (int)rect.Top, 0, 0, bitmap.Size);
                var bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                    hbitmap, System.IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(hbitmap);
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Judges a result from message text. The lines are joined without spaces and stripped of
        /// exclamation marks, slashes, commas and apostrophes in both widths. The surrender phrase
        /// is checked first, then the win, lose and draw phrases in the part of the message from
        /// the first battle word onward.
        /// </summary>
        private bool GetBattleEnd(List<OcrLine> ocrLines, out BattleEndTypeEnum battleEndTypeEnum)
        {
            battleEndTypeEnum = BattleEndTypeEnum.None;
            string[] battleWords = { "勝負", "しょうぶ" };
            string[] winText = { "勝った", "かった" };
            string[] loseText = { "負けた", "まけた" };
            string[] drawText = { "引き分けだ", "ひきわけだ" };
            string[] surrenderText = { "選ばれました", "えらばれました" };
            string message = "";
            foreach (OcrLine ocrLine in ocrLines)
            {
                message += ocrLine.Text.Replace(" ", "");
            }
            message = message.Replace("!", "").Replace("！", "").Replace("/", "").Replace("／", "").Replace(",", "").Replace("，", "").Replace("'", "").Replace("’", "");
            for (int i = 0; i < battleWords.Length; i++)
            {
                for (int j = 0; j < battleWords.Length; j++)
                {
                    // The message is split once at が and once at か, and a piece close enough to
                    // the surrender phrase in either split is enough.
                    if (CompareBattleStrings(message, 'が', surrenderText[j]) || CompareBattleStrings(message, 'か', surrenderText[j]))
                    {
                        battleEndTypeEnum = BattleEndTypeEnum.Surrender;
                        return true;
                    }
                }
            }
            for (int i = 0; i < battleWords.Length; i++)
            {
                if (message.IndexOf(battleWords[i]) >= 0)
                {
                    // Text before the first battle word is dropped. Win and lose pieces come from
                    // splitting at に, and draw pieces from splitting at は; the battle word itself
                    // must also show up as a に piece.
                    string trimedMessage = message.Substring(message.IndexOf(battleWords[i]));
                    if (CompareBattleStrings(trimedMessage, 'に', battleWords[i]))
                    {
                        for (int j = 0; j < winText.Length; j++)
                        {
                            if (CompareBattleStrings(trimedMessage, 'に', winText[j]))
                            {
                                battleEndTypeEnum = BattleEndTypeEnum.Win;
                                return true;
                            }
                            if (CompareBattleStrings(trimedMessage, 'に', loseText[j]))
                            {
                                battleEndTypeEnum = BattleEndTypeEnum.Lose;
                                return true;
                            }
                            if (CompareBattleStrings(trimedMessage, 'は', drawText[j]))
                            {
                                battleEndTypeEnum = BattleEndTypeEnum.Draw;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when any piece of message split at splitChar lies within half of compareString's
        /// length, rounded down; a three-character phrase allows 1.
        /// </summary>
        private bool CompareBattleStrings(string message, char splitChar, string compareString)
        {
            var splitMessages = message.Split(splitChar);
            foreach (string text in splitMessages)
            {
                if (LevenshteinDistance.Compute(text, compareString) <= compareString.Length / 2) return true;
            }
            return false;
        }

        /// <summary>
        /// Paints everything on a band except the words that spell testPokemonName with the band's
        /// top-left colour, and returns the kept area's bounds in band pixels. It draws through the
        /// caller's graphics, so bitmap is changed in place.
        /// </summary>
        private System.Drawing.RectangleF FillExceptPokemonName(OcrResult ocrResult, Bitmap bitmap, Graphics graphics, string testPokemonName)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            var margin = 5;
            // ワードの間に空白が空けられると正常に図鑑名の切り抜きができないため、取得した画像を上から図鑑名のフォントカラーで塗る
            using (var combineBitmap2 = new Bitmap(bitmap.Width, bitmap.Height))
            using (Graphics graphics2 = Graphics.FromImage(combineBitmap2))
            {
                if (ocrResult.TextAngle.HasValue && ocrResult.TextAngle.Value != 0)
                {
                    graphics.RotateTransform((float)ocrResult.TextAngle.Value);
                }
                System.Drawing.Color backgroundColor = bitmap.GetPixel(0, 0);
                graphics2.FillRectangle(new SolidBrush(backgroundColor), 0, 0, combineBitmap2.Width, combineBitmap2.Height);
                foreach (OcrLine ocrLine in ocrResult.Lines)
                {
                    // Only lines whose space-free text contains the name take part.
                    if (ocrLine.Text.Replace(" ", "").IndexOf(testPokemonName) >= 0)
                    {
                        // Finds the first word from which consecutive words start with the name's
                        // characters in turn. When there is none, startWordIndex ends at
                        // Words.Count and no rectangle is added for this line.
                        int startWordIndex = 0;
                        for (; startWordIndex < ocrLine.Words.Count; startWordIndex++)
                        {
                            int matchCount = 0;
                            for (int j = 0; j < testPokemonName.Length && startWordIndex + j < ocrLine.Words.Count; j++)
                            {
                                if (ocrLine.Words[startWordIndex + j].Text[0] != testPokemonName[j]) break;
                                matchCount++;
                            }
                            if (matchCount == testPokemonName.Length) break;
                        }
                        // From that start, a word's box is kept only if its first character
                        // matches the name at the same offset. Each box moves up and left by
                        // margin and grows by margin, so its right and bottom edges stay put:
                        // (100, 20, 30, 40) becomes (95, 15, 35, 45).
                        for (int j = startWordIndex, k = 0; j < ocrLine.Words.Count && k < testPokemonName.Length; j++, k++)
                        {
                            OcrWord word = ocrLine.Words[j];
                            if (word.Text[0] == testPokemonName[k])
                                graphicsPath.AddRectangle(new RectangleF((float)word.BoundingRect.Left - margin, (float)word.BoundingRect.Top - margin, (float)word.BoundingRect.Width + margin, (float)word.BoundingRect.Height + margin));
                        }
                    }
                }
                // With a tilted text angle, the kept area is rotated about the bitmap's centre to
                // follow the text.
                if (ocrResult.TextAngle.HasValue && ocrResult.TextAngle.Value != 0)
                {
                    Matrix matrix = new Matrix();
                    matrix.Translate(bitmap.Width / 2 * -1, bitmap.Height / 2 * -1, MatrixOrder.Append);
                    matrix.Rotate((float)ocrResult.TextAngle.Value, MatrixOrder.Append);
                    matrix.Translate(bitmap.Width / 2, bitmap.Height / 2, MatrixOrder.Append);
                    graphicsPath.Transform(matrix);
                }
                graphicsPath.GetBounds();
                // The bounds are painted white on an image that is otherwise the background
                // colour, and white is then made transparent, so drawing it over the band covers
                // everything but the bounds.
                graphics2.FillRectangle(new SolidBrush(System.Drawing.Color.White), graphicsPath.GetBounds());
                // 上で塗った画像から切り抜き，graphicsに転写する
                combineBitmap2.MakeTransparent(System.Drawing.Color.White);
                graphics.DrawImage(combineBitmap2, 0, 0, combineBitmap2.Width, combineBitmap2.Height);
                return graphicsPath.GetBounds();
            }
        }


        /// <summary>
        /// Reads the cut-out name in seven OCR languages in turn and returns the first reading that
        /// maps to a member through GetPokemonFromTestPokemonName; each non-null reading is logged.
        /// Languages the system doesn't support give null and are skipped. isEnemy is a copy here,
        /// so a side flip made by the lookup doesn't reach the caller.
        /// </summary>
        private async Task<PokemonData> GetDecisionPokemonAsync(MemoryStream filledMemoryStream, string testPokemonName, bool isEnemy, ActionEnum action)
        {
            // Tried in the same order as the name columns after the id.
            string[] languages = { "ja", "en", "de", "fr", "ko", "zh-CN", "zh-TW" };
            foreach (string language in languages)
            {
                Language ocrLanguage = new Language(language);
                // A fresh WinRT stream is built for each language from the same memory stream.
                using (var randomAccessStream2 = await ConvertToRandomAccessStreamAsync(filledMemoryStream).ConfigureAwait(true))
                using (var softwareBitmap = await LoadImageAsync(randomAccessStream2).ConfigureAwait(true))
                {
                    OcrResult ocrResult = await GetOcrResultAsync(softwareBitmap, ocrLanguage).ConfigureAwait(true);
                    if (ocrResult != null)
                    {
                        // The new reading replaces testPokemonName, so the first pass's name plays
                        // no part here.
                        testPokemonName = ocrResult.Text.Replace(" ", "");
                        fullAutoWindow.AddReadPokemonName(testPokemonName);
                        if (testPokemonName != null && testPokemonName != "")
                        {
                            var pokemon = GetPokemonFromTestPokemonName(testPokemonName, ref isEnemy, action);
                            if (pokemon != null) return pokemon;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the slot whose name in any of the seven languages is closest to testPokemonName,
        /// within half that name's length. The closest wins, and ties keep the earlier slot and
        /// column. The matched name becomes the slot's Nickname, which nickname lookups later
        /// depend on. Returns -1 when nothing is close enough.
        /// </summary>
        private int GetPokemonFromComparedPokemonNameIndex(string testPokemonName, PokemonData[] pokemons, bool isCheckNicknameAndOrder = false)
        {
            // 1000 stands for no match yet; any accepted distance is smaller.
            int comparedNamePoint = 1000;
            int compareResult;
            int index = -1;
            string realPokemonName = "";
            for (int i = 0; i < 6; i++)
            {
                // With isCheckNicknameAndOrder, slots with neither a nickname nor an order are
                // skipped, so only members already met in battle can match.
                if (isCheckNicknameAndOrder && pokemons[i].Nickname == "" && pokemons[i].Order < 0) continue;
                // Column 0 is the id, so names start at 1. Empty names are skipped, and a reset
                // slot with no names adds nothing.
                for (int j = 1; j < pokemons[i].Names.Count; j++)
                {
                    if (pokemons[i].Names[j] == "") continue;
                    compareResult = CompareString(testPokemonName, pokemons[i].Names[j]);
                    // For a 5-character name the tolerance is 2; a reading at distance 1 from it
                    // beats a distance of 2 to any other name.
                    if (compareResult <= pokemons[i].Names[j].Length / 2 && compareResult < comparedNamePoint)
                    {
                        comparedNamePoint = compareResult;
                        index = i;
                        realPokemonName = pokemons[i].Names[j];
                    }
                }
            }
            if (index < 0) return index;
            // ニックネームを確定する
            pokemons[index].Nickname = realPokemonName;
            return index;
        }

        /// <summary>
        /// Returns the slot whose Nickname is closest to testPokemonName within half the nickname's
        /// length, with ties keeping the earlier slot. Empty nicknames never match, because
        /// CompareString returns 1000 for them. Returns null when no slot is close enough.
        /// </summary>
        private PokemonData GetPokemonFromComparedNickName(string testPokemonName, PokemonData[] pokemons)
        {
            int comparedNamePoint = 1000;
            int compareResult;
            int index = -1;
            for (int i = 0; i < 6; i++)
            {
                compareResult = CompareString(testPokemonName, pokemons[i].Nickname);
                if (compareResult <= pokemons[i].Nickname.Length / 2 && compareResult < comparedNamePoint)
                {
                    comparedNamePoint = compareResult;
                    index = i;
                }
            }
            if (index < 0) return null;
            return pokemons[index];
        }

        /// <summary>
        /// Distance between an OCR reading and a known name that forgives common misreadings. Each
        /// pair in the table replaces every occurrence of its first string with the second, in
        /// string1 only and one pair at a time, and the smallest distance over all pairs is
        /// returned. 1000 stands for an empty input.
        /// </summary>
        private int CompareString(string string1, string compareString)
        {
            int result = 1000;
            if (string1 == "" || compareString == "") return result;
            List<string[]> stringsList = new List<string[]>();
            // The first pair changes nothing, so the plain distance is always a candidate. Only
            // one pair applies per try, so a reading that needs two different swaps still counts
            // one of them. For example, カモ against ガモ gives 1 plainly and 0 with the カ to ガ pair;
            // pairs ending in ・ turn two characters into one.
            stringsList.Add(new string[2] { " ", " " });
            stringsList.Add(new string[2] { "ァ", "ア" });
            stringsList.Add(new string[2] { "ィ", "イ" });
            stringsList.Add(new string[2] { "ゥ", "ウ" });
            stringsList.Add(new string[2] { "ェ", "エ" });
            stringsList.Add(new string[2] { "ォ", "オ" });
            stringsList.Add(new string[2] { "ア", "ァ" });
            stringsList.Add(new string[2] { "イ", "ィ" });
            stringsList.Add(new string[2] { "ウ", "ゥ" });
            stringsList.Add(new string[2] { "エ", "ェ" });
            stringsList.Add(new string[2] { "オ", "ォ" });
            stringsList.Add(new string[2] { "ャ", "ヤ" });
            stringsList.Add(new string[2] { "ュ", "ユ" });
            stringsList.Add(new string[2] { "ョ", "ヨ" });
            stringsList.Add(new string[2] { "ヤ", "ャ" });
            stringsList.Add(new string[2] { "ユ", "ュ" });
            stringsList.Add(new string[2] { "ヨ", "ョ" });
            stringsList.Add(new string[2] { "カ", "ガ" });
            stringsList.Add(new string[2] { "キ", "ギ" });
            stringsList.Add(new string[2] { "ク", "グ" });
            stringsList.Add(new string[2] { "ケ", "ゲ" });
            stringsList.Add(new string[2] { "コ", "ゴ" });
            stringsList.Add(new string[2] { "カ・", "ガ" });
            stringsList.Add(new string[2] { "キ・", "ギ" });
            stringsList.Add(new string[2] { "ク・", "グ" });
            stringsList.Add(new string[2] { "ケ・", "ゲ" });
            stringsList.Add(new string[2] { "コ・", "ゴ" });
            stringsList.Add(new string[2] { "サ", "ザ" });
            stringsList.Add(new string[2] { "シ", "ジ" });
            stringsList.Add(new string[2] { "ス", "ズ" });
            stringsList.Add(new string[2] { "セ", "ゼ" });
            stringsList.Add(new string[2] { "ソ", "ゾ" });
            stringsList.Add(new string[2] { "サ・", "ザ" });
            stringsList.Add(new string[2] { "シ・", "ジ" });
            stringsList.Add(new string[2] { "ス・", "ズ" });
            stringsList.Add(new string[2] { "セ・", "ゼ" });
            stringsList.Add(new string[2] { "ソ・", "ゾ" });
            stringsList.Add(new string[2] { "タ", "ダ" });
            stringsList.Add(new string[2] { "チ", "ヂ" });
            stringsList.Add(new string[2] { "ツ", "ヅ" });
            stringsList.Add(new string[2] { "テ", "デ" });
            stringsList.Add(new string[2] { "ト", "ド" });
            stringsList.Add(new string[2] { "タ・", "ダ" });
            stringsList.Add(new string[2] { "チ・", "ヂ" });
            stringsList.Add(new string[2] { "ツ・", "ヅ" });
            stringsList.Add(new string[2] { "テ・", "デ" });
            stringsList.Add(new string[2] { "ト・", "ド" });
            stringsList.Add(new string[2] { "ハ", "バ" });
            stringsList.Add(new string[2] { "ヒ", "ビ" });
            stringsList.Add(new string[2] { "フ", "ブ" });
            stringsList.Add(new string[2] { "ヘ", "ベ" });
            stringsList.Add(new string[2] { "ホ", "ボ" });
            stringsList.Add(new string[2] { "ハ・", "バ" });
            stringsList.Add(new string[2] { "ヒ・", "ビ" });
            stringsList.Add(new string[2] { "フ・", "ブ" });
            stringsList.Add(new string[2] { "ヘ・", "ベ" });
            stringsList.Add(new string[2] { "ホ・", "ボ" });
            stringsList.Add(new string[2] { "ハ", "パ" });
            stringsList.Add(new string[2] { "ヒ", "ピ" });
            stringsList.Add(new string[2] { "フ", "プ" });
            stringsList.Add(new string[2] { "ヘ", "ペ" });
            stringsList.Add(new string[2] { "ホ", "ポ" });
            stringsList.Add(new string[2] { "バ", "パ" });
            stringsList.Add(new string[2] { "ビ", "ピ" });
            stringsList.Add(new string[2] { "ブ", "プ" });
            stringsList.Add(new string[2] { "ベ", "ペ" });
            stringsList.Add(new string[2] { "ボ", "ポ" });
            stringsList.Add(new string[2] { "パ", "バ" });
            stringsList.Add(new string[2] { "ピ", "ビ" });
            stringsList.Add(new string[2] { "プ", "ブ" });
            stringsList.Add(new string[2] { "ペ", "ベ" });
            stringsList.Add(new string[2] { "ポ", "ボ" });
            stringsList.Add(new string[2] { "グ", "ゲ" });
            stringsList.Add(new string[2] { "ッ", "ツ" });
            stringsList.Add(new string[2] { "ツ", "ッ" });
            stringsList.Add(new string[2] { "一", "ー" });
            stringsList.Add(new string[2] { "-", "ー" });
            stringsList.Add(new string[2] { "三", "ミ" });
            stringsList.Add(new string[2] { "工", "エ" });
            stringsList.Add(new string[2] { "2", "２" });
            stringsList.Add(new string[2] { "２", "2" });
            stringsList.Add(new string[2] { "Z", "Ｚ" });
            stringsList.Add(new string[2] { "Ｚ", "Z" });
            stringsList.Add(new string[2] { "ぁ", "あ" });
            stringsList.Add(new string[2] { "ぃ", "い" });
            stringsList.Add(new string[2] { "ぅ", "う" });
            stringsList.Add(new string[2] { "ぇ", "え" });
            stringsList.Add(new string[2] { "ぉ", "お" });
            stringsList.Add(new string[2] { "あ", "ぁ" });
            stringsList.Add(new string[2] { "い", "ぃ" });
            stringsList.Add(new string[2] { "う", "ぅ" });
            stringsList.Add(new string[2] { "え", "ぇ" });
            stringsList.Add(new string[2] { "お", "ぉ" });
            stringsList.Add(new string[2] { "ゃ", "や" });
            stringsList.Add(new string[2] { "ゅ", "ゆ" });
            stringsList.Add(new string[2] { "ょ", "よ" });
            stringsList.Add(new string[2] { "や", "ゃ" });
            stringsList.Add(new string[2] { "ゆ", "ゅ" });
            stringsList.Add(new string[2] { "よ", "ょ" });
            stringsList.Add(new string[2] { "か", "が" });
            stringsList.Add(new string[2] { "き", "ぎ" });
            stringsList.Add(new string[2] { "く", "ぐ" });
            stringsList.Add(new string[2] { "け", "げ" });
            stringsList.Add(new string[2] { "こ", "ご" });
            stringsList.Add(new string[2] { "か・", "が" });
            stringsList.Add(new string[2] { "き・", "ぎ" });
            stringsList.Add(new string[2] { "く・", "ぐ" });
            stringsList.Add(new string[2] { "け・", "げ" });
            stringsList.Add(new string[2] { "こ・", "ご" });
            stringsList.Add(new string[2] { "さ", "ざ" });
            stringsList.Add(new string[2] { "し", "じ" });
            stringsList.Add(new string[2] { "す", "ず" });
            stringsList.Add(new string[2] { "せ", "ぜ" });
            stringsList.Add(new string[2] { "そ", "ぞ" });
            stringsList.Add(new string[2] { "さ・", "ざ" });
            stringsList.Add(new string[2] { "し・", "じ" });
            stringsList.Add(new string[2] { "す・", "ず" });
            stringsList.Add(new string[2] { "せ・", "ぜ" });
            stringsList.Add(new string[2] { "そ・", "ぞ" });
            stringsList.Add(new string[2] { "た", "だ" });
            stringsList.Add(new string[2] { "ち", "ぢ" });
            stringsList.Add(new string[2] { "つ", "づ" });
            stringsList.Add(new string[2] { "て", "で" });
            stringsList.Add(new string[2] { "と", "ど" });
            stringsList.Add(new string[2] { "た・", "だ" });
            stringsList.Add(new string[2] { "ち・", "ぢ" });
            stringsList.Add(new string[2] { "つ・", "づ" });
            stringsList.Add(new string[2] { "て・", "で" });
            stringsList.Add(new string[2] { "と・", "ど" });
            stringsList.Add(new string[2] { "は", "ば" });
            stringsList.Add(new string[2] { "ひ", "び" });
            stringsList.Add(new string[2] { "ふ", "ぶ" });
            stringsList.Add(new string[2] { "へ", "べ" });
            stringsList.Add(new string[2] { "ほ", "ぼ" });
            stringsList.Add(new string[2] { "は・", "ば" });
            stringsList.Add(new string[2] { "ひ・", "び" });
            stringsList.Add(new string[2] { "ふ・", "ぶ" });
            stringsList.Add(new string[2] { "へ・", "べ" });
            stringsList.Add(new string[2] { "ほ・", "ぼ" });
            stringsList.Add(new string[2] { "は", "ぱ" });
            stringsList.Add(new string[2] { "ひ", "ぴ" });
            stringsList.Add(new string[2] { "ふ", "ぷ" });
            stringsList.Add(new string[2] { "へ", "ぺ" });
            stringsList.Add(new string[2] { "ほ", "ぽ" });
            stringsList.Add(new string[2] { "ば", "ぱ" });
            stringsList.Add(new string[2] { "び", "ぴ" });
            stringsList.Add(new string[2] { "ぶ", "ぷ" });
            stringsList.Add(new string[2] { "べ", "ぺ" });
            stringsList.Add(new string[2] { "ぼ", "ぽ" });
            stringsList.Add(new string[2] { "ぱ", "ば" });
            stringsList.Add(new string[2] { "ぴ", "び" });
            stringsList.Add(new string[2] { "ぷ", "ぶ" });
            stringsList.Add(new string[2] { "ぺ", "べ" });
            stringsList.Add(new string[2] { "ぽ", "ぼ" });
            stringsList.Add(new string[2] { "っ", "つ" });
            stringsList.Add(new string[2] { "つ", "っ" });
            stringsList.Add(new string[2] { "0", "o" });
            stringsList.Add(new string[2] { "0", "O" });
            stringsList.Add(new string[2] { "o", "0" });
            stringsList.Add(new string[2] { "O", "0" });
            stringsList.Add(new string[2] { "O", "o" });
            stringsList.Add(new string[2] { "O", "0" });

            // Only the minimum is kept, so the order of the pairs doesn't change the result.
            foreach (var replaceTexts in stringsList)
            {
                int newResult = LevenshteinDistance.Compute(string1.Replace(replaceTexts[0], replaceTexts[1]), compareString);
                if (newResult < result) result = newResult;
            }
            return result;
        }

        /// <summary>
        /// Draws one mark for action on canvas at a position derived from the member's picture
        /// rectangle, following the canvas's mode combo box. The return value tells which kind of
        /// mark was made. CanNotDraw means nothing was drawn or the mode is None, except in the
        /// item branch, which returns CanNotDraw even after adding the icon.
        /// </summary>
        private PokemonOptionDrawEnum DrawPokemonOption(PokemonData pokemon, PPCCanvas canvas, ActionEnum action, string option = "")
        {
            var pokeMode = (PokeModeEnum)canvas.comboBoxMode.SelectedValue;
            double centerX = pokemon.Rect.Left + pokemon.Rect.Width / 2;
            // The offset is a fortieth of the screen width, 48 px at 1920. Send-out marks sit that
            // far up-left of the picture's centre and down marks up-right; item marks sit
            // down-right, pulled back by ItemSize.
            double centerY = pokemon.Rect.Top + pokemon.Rect.Height / 2;
            // 右下に描画
            double pokemonMarkMargin = Properties.Settings.Default.ScreenRect.Width / 40;
            double pokemonMarkMarginX = 0;
            double pokemonMarkMarginY = 0;
            if (pokeMode == PokeModeEnum.None) return PokemonOptionDrawEnum.CanNotDraw;
            // A down mark needs an order, so a member never sent out gets none, and IsDown keeps
            // it from being drawn twice. Any mode but None returns DrawCross, even a mode with no
            // branch here.
            if (action == ActionEnum.Down && !pokemon.IsDown && pokemon.Order >= 0)
            {
                if (pokeMode == PokeModeEnum.OnTheTop)
                {
                    canvas.DrawCross(
                        centerX + pokemonMarkMargin + pokemonMarkMarginX,
                        centerY - pokemonMarkMargin + pokemonMarkMarginY,
                        Colors.Red, null);
                }
                else if (pokeMode == PokeModeEnum.OX || pokeMode == PokeModeEnum.CheckCross)
                {
                    canvas.DrawCross(
                        centerX + pokemonMarkMargin + pokemonMarkMarginX,
                        centerY - pokemonMarkMargin + pokemonMarkMarginY,
                        Colors.Red, null);
                }
                else if (pokeMode == PokeModeEnum.CheckCircle)
                {
                    canvas.DrawCircle(
                        centerX + pokemonMarkMargin + pokemonMarkMarginX,
                        centerY - pokemonMarkMargin + pokemonMarkMarginY,
                        Colors.Red, null);
                }
                else if (pokeMode == PokeModeEnum.NumberCross)
                {
                    canvas.DrawCross(
                        centerX + pokemonMarkMargin + pokemonMarkMarginX,
                        centerY - pokemonMarkMargin + pokemonMarkMarginY,
                        Colors.Red, null);
                }
                else if (pokeMode == PokeModeEnum.NumberCircle)
                {
                    canvas.DrawCircle(
                        centerX + pokemonMarkMargin + pokemonMarkMarginX,
                        centerY - pokemonMarkMargin + pokemonMarkMarginY,
                        Colors.Red, null);
                }
                return PokemonOptionDrawEnum.DrawCross;
            }
            else if (action == ActionEnum.SentOut && pokemon.Order < 0)
            {
                // A send-out mark is drawn only while the member has no order, and the mode picks
                // a number, circle or check.
                if (pokeMode == PokeModeEnum.OnTheTop)
                {
                    canvas.DrawNumber(
                        centerX - pokemonMarkMargin + pokemonMarkMarginX,
                        centerY - pokemonMarkMargin + pokemonMarkMarginY,
                        Properties.Settings.Default.PenColor);
                }
                else if (pokeMode == PokeModeEnum.OX)
                {
                    canvas.DrawCircle(
                        centerX - pokemonMarkMargin + pokemonMarkMarginX,
                        centerY - pokemonMarkMargin + pokemonMarkMarginY,
                        Properties.Settings.Default.PenColor, null);
                }
                else if (pokeMode == PokeModeEnum.CheckCross)
                {
                    canvas.DrawCheck(
                        centerX - pokemonMarkMargin + pokemonMarkMarginX,
                        centerY - pokemonMarkMargin + pokemonMarkMarginY,
                        Properties.Settings.Default.PenColor);
                }
                else if (pokeMode == PokeModeEnum.CheckCircle)
                {
                    canvas.DrawCheck(
                        centerX - pokemonMarkMargin + pokemonMarkMarginX,
                        centerY - pokemonMarkMargin + pokemonMarkMarginY,
                        Properties.Settings.Default.PenColor);
                }
                else if (pokeMode == PokeModeEnum.NumberCross)
                {
                    canvas.DrawNumber(
                        centerX - pokemonMarkMargin + pokemonMarkMarginX,
                        centerY - pokemonMarkMargin + pokemonMarkMarginY,
                        Properties.Settings.Default.PenColor);
                }
                else if (pokeMode == PokeModeEnum.NumberCircle)
                {
                    canvas.DrawNumber(
                        centerX - pokemonMarkMargin + pokemonMarkMarginX,
                        centerY - pokemonMarkMargin + pokemonMarkMarginY,
                        Properties.Settings.Default.PenColor);
                }
                return PokemonOptionDrawEnum.DrawCircleOrNumber;
            }
            else if (action == ActionEnum.Ability)
            {
                // For these listed abilities, a new reading that differs from the stored one
                // replaces the drawn text. For any other ability only the first reading is drawn.
                string[] abilities = { "かわりもの", "トレース", "かがくのちから", "さまようたましい", "ミイラ", "レシーバー" };
                for (int i = 0; i < abilities.Length; i++)
                {
                    if (LevenshteinDistance.Compute(pokemon.Ability, abilities[i]) <= abilities[i].Length / 2 ||
                        LevenshteinDistance.Compute(option, abilities[i]) <= abilities[i].Length / 2)
                    {
                        if (pokemon.Ability != option)
                        {
                            if (canvas.canvasOption.Children.Count > 0)
                            {
                                canvas.canvasOption.Children.Remove(pokemon.ThumbAbility);
                            }
                            pokemon.ThumbAbility = canvas.DrawText(centerX + pokemonMarkMarginX, pokemon.Rect.Bottom + 8 + pokemonMarkMarginY, option, 16, Colors.Black, true);
                            return PokemonOptionDrawEnum.DrawText;
                        }
                    }
                }
                if (pokemon.Ability == "")
                {
                    pokemon.ThumbAbility = canvas.DrawText(centerX + pokemonMarkMarginX, pokemon.Rect.Bottom + 8 + pokemonMarkMarginY, option, 16, Colors.Black, true);
                    return PokemonOptionDrawEnum.DrawText;
                }
            }
            else if (action == ActionEnum.Item)
            {
                // Only the first item per member is drawn. option must be a key of ItemList, since
                // the indexer throws for any other text.
                if (pokemon.Item == "")
                {
                    MenuItem _menuItem = new MenuItem();
                    System.Windows.Controls.Image _image = new System.Windows.Controls.Image();
                    BitmapImage _bitmapImage = new BitmapImage(new Uri(ItemList[option].Uri));
                    _image.Source = _bitmapImage;
                    _menuItem.Icon = _image;
                    canvas.AddItems(_menuItem, centerX + pokemonMarkMargin - Properties.Settings.Default.ItemSize + pokemonMarkMarginX, centerY + pokemonMarkMargin - Properties.Settings.Default.ItemSize + pokemonMarkMarginY);
                    pokemon.Item = option;
                }
            }
            else if (action == ActionEnum.ItemLost)
            {
                // A lost item gets a blue mark of ItemSize over the item icon's position; every
                // mode but None returns DrawCross.
                if (pokeMode == PokeModeEnum.OnTheTop)
                {
                    canvas.DrawCross(
                        centerX + pokemonMarkMargin - Properties.Settings.Default.ItemSize + pokemonMarkMarginX,
                        centerY + pokemonMarkMargin - Properties.Settings.Default.ItemSize + pokemonMarkMarginY,
                        Colors.Blue, Properties.Settings.Default.ItemSize);
                }
                else if (pokeMode == PokeModeEnum.OX || pokeMode == PokeModeEnum.CheckCross)
                {
                    canvas.DrawCross(
                        centerX + pokemonMarkMargin - Properties.Settings.Default.ItemSize + pokemonMarkMarginX,
                        centerY + pokemonMarkMargin - Properties.Settings.Default.ItemSize + pokemonMarkMarginY,
                        Colors.Blue, Properties.Settings.Default.ItemSize);
                }
                else if (pokeMode == PokeModeEnum.CheckCircle)
                {
                    canvas.DrawCircle(
                        centerX + pokemonMarkMargin - Properties.Settings.Default.ItemSize + pokemonMarkMarginX,
                        centerY + pokemonMarkMargin - Properties.Settings.Default.ItemSize + pokemonMarkMarginY,
                        Colors.Blue, Properties.Settings.Default.ItemSize);
                }
                else if (pokeMode == PokeModeEnum.NumberCross)
                {
                    canvas.DrawCross(
                        centerX + pokemonMarkMargin - Properties.Settings.Default.ItemSize + pokemonMarkMarginX,
                        centerY + pokemonMarkMargin - Properties.Settings.Default.ItemSize + pokemonMarkMarginY,
                        Colors.Blue, Properties.Settings.Default.ItemSize);
                }
                else if (pokeMode == PokeModeEnum.NumberCircle)
                {
                    canvas.DrawCircle(
                        centerX + pokemonMarkMargin - Properties.Settings.Default.ItemSize + pokemonMarkMarginX,
                        centerY + pokemonMarkMargin - Properties.Settings.Default.ItemSize + pokemonMarkMarginY,
                        Colors.Blue, Properties.Settings.Default.ItemSize);
                }
                return PokemonOptionDrawEnum.DrawCross;
            }
            return PokemonOptionDrawEnum.CanNotDraw;
        }

        /// <summary>
        /// Polls for the team screen. When both reference pixels match, it saves the previous
        /// canvas if asked and captures both canvases. In full auto mode it then reads both teams
        /// in parallel and hands off to the message and result timers. Outside full auto it waits
        /// CoolTime seconds before polling again.
        /// </summary>
        private async void DispatcherTimerCapture_Tick(object sender, EventArgs e)
        {
            // An interval equal to CoolTime seconds means the previous tick captured, so polling
            // goes back to CaptureTime. With CoolTime 10 and CaptureTime 400, the tick after a
            // capture comes 10 s later, and later ones every 400 ms.
            if (dispatcherTimerCapture.Interval == new TimeSpan(0, 0, 0, Properties.Settings.Default.CoolTime, 0))
            {
                dispatcherTimerCapture.Interval = new TimeSpan(0, 0, 0, 0, Properties.Settings.Default.CaptureTime);
                dispatcherTimerCapture.Start();
            }
            if (CaptureCheck(false))
            {
                // 境界線がくっきり読み取れるとき以外は安定のため、キャプチャー間隔を多くしている
                if (Properties.Settings.Default.CaptureDelay > 0 && !isFullAuto)
                {
                    dispatcherTimerCapture.Stop();
                    await Task.Delay(Properties.Settings.Default.CaptureDelay);
                    dispatcherTimerCapture.Start();
                }
                // Auto-save stores the canvas from before this capture, since the capture below
                // replaces it.
                if (Properties.Settings.Default.IsAutoSave && isSave)
                {
                    SaveImage(Properties.Resources.StringEnemyParty);
                }
                isSave = true;
                if (isFullAuto && Properties.Settings.Default.IsPartyPositionAuto)
                {
                    double magnification = Properties.Settings.Default.ScreenRect.Width / 1920;
                    var reductionRect = new SimpleRect(
                        Properties.Settings.Default.ScreenRect.Left + defaultSwshEnemyPartyRect.Left * magnification,
                        Properties.Settings.Default.ScreenRect.Top + defaultSwshEnemyPartyRect.Top * magnification,
                        defaultSwshEnemyPartyRect.Width * magnification,
                        defaultSwshEnemyPartyRect.Height * magnification);
                    ppcCanvas.WindowSizeChange(reductionRect);
                    ppcCanvas.Capture(reductionRect);
                }
                else
                {
                    ppcCanvas.WindowSizeChange();
                    ppcCanvas.Capture();
                }
                // 書生の前回入力値を削除する
                ppcCanvas.canvasItems.Children.Clear();
                ppcCanvas.ClearInkCanvasAndOption();
                // In full auto mode the own team is captured even with its window hidden, so both
                // teams can be read.
                if (isFullAuto || myPartyWindow.Visibility == Visibility.Visible)
                {
                    if (isFullAuto && Properties.Settings.Default.IsPartyPositionAuto)
                    {
                        double magnification = Properties.Settings.Default.ScreenRect.Width / 1920;
                        var reductionRect = new SimpleRect(
                            Properties.Settings.Default.ScreenRect.Left + defaultSwshMyPartyRect.Left * magnification,
                            Properties.Settings.Default.ScreenRect.Top + defaultSwshMyPartyRect.Top * magnification,
                            defaultSwshMyPartyRect.Width * magnification,
                            defaultSwshMyPartyRect.Height * magnification);
                        myPartyWindow.ppcCanvas.WindowSizeChange(reductionRect);
                        myPartyWindow.ppcCanvas.Capture(reductionRect);
                    }
                    else
                    {
                        myPartyWindow.ppcCanvas.WindowSizeChange();
                        myPartyWindow.ppcCanvas.Capture();
                    }
                    // 書生の前回入力値を削除する
                    if (isFullAuto) myPartyWindow.ppcCanvas.canvasItems.Children.Clear();
                    myPartyWindow.ppcCanvas.ClearInkCanvasAndOption();
                }
                if (isFullAuto)
                {
                    // Capture stops while the teams are read, and the battle state starts over:
                    // counters, player names and both data windows.
                    dispatcherTimerCapture.Stop();
                    enemyOrder = -1;
                    myOrder = -1;
                    enemyName = "";
                    myName = "";
                    fullAutoWindow.enemyDataWindow.ClearDataWindow();
                    fullAutoWindow.myDataWindow.ClearDataWindow();
                    // 前回処理を中止させる
                    if (tokenSourceEnemyParty != null && !tokenSourceEnemyParty.IsCancellationRequested) tokenSourceEnemyParty.Cancel();
                    if (tokenSourceMyParty != null && !tokenSourceMyParty.IsCancellationRequested) tokenSourceMyParty.Cancel();
                    // If either read is cancelled by a newer one, the await throws
                    // OperationCanceledException; the fields are then cleared and the tick ends.
                    try
                    {
                        myName = await ReadMyNameAsync().ConfigureAwait(true);
                        using (tokenSourceEnemyParty = new CancellationTokenSource())
                        using (tokenSourceMyParty = new CancellationTokenSource())
                        {
                            using (MemoryStream memoryStream = new MemoryStream())
                            using (MemoryStream memoryStream2 = new MemoryStream())
                            {
                                PPCCanvasToMemoryStream(ppcCanvas, memoryStream);
                                PPCCanvasToMemoryStream(myPartyWindow.ppcCanvas, memoryStream2);
                                var token1 = tokenSourceEnemyParty.Token;
                                var token2 = tokenSourceMyParty.Token;
                                // Both teams are matched at once on worker threads. They share the
                                // template streams, which GetMatchingPokemon locks one at a time.
                                var task1 = Task.Run(() => { return SetPokemons(token1, memoryStream, EnemyPokemons); });
                                var task2 = Task.Run(() => { return SetPokemons(token2, memoryStream2, MyPokemons); });
                                // results[0] is the enemy read and results[1] the own read, in the
                                // order given to WhenAll.
                                var results = await Task.WhenAll(task1, task2).ConfigureAwait(true);
                                tokenSourceEnemyParty = null;
                                tokenSourceMyParty = null;
                                if (ppcCanvas != null) DrawTexts(ppcCanvas, EnemyPokemons);
                                if (myPartyWindow.ppcCanvas != null) DrawTexts(myPartyWindow.ppcCanvas, MyPokemons);
                                // SetPokemon with ActionEnum.None fills the data windows for each
                                // recognised slot; empty slots return false and change nothing.
                                foreach (var pokemon in EnemyPokemons) SetPokemon(pokemon, true, ActionEnum.None);
                                foreach (var pokemon in MyPokemons) SetPokemon(pokemon, false, ActionEnum.None);
                                isReadEnemyParty = results[0];
                                isReadMyParty = results[1];
                                // One side read is enough to start message and result reading. If
                                // neither side is found, capture stays stopped until something
                                // restarts it, such as Reset.
                                if (isReadEnemyParty || isReadMyParty)
                                {
                                    dispatcherTimerCapture.Stop();
                                    fullAutoWindow.AddMessage("ポケモンの画像認識停止");
                                    dispatcherTimerBattleResult.Start();
                                    fullAutoWindow.AddMessage("勝敗判定開始");
                                    dispatcherTimerMessage.Start();
                                    fullAutoWindow.AddMessage("メッセージ読み取り開始");
                                    return;
                                }
                                else
                                {
                                    dispatcherTimerCapture.Stop();
                                    fullAutoWindow.AddMessage("ポケモンの画像認識失敗");
                                    fullAutoWindow.AddMessage("Switchの画面の位置またはサイズが合ってないかも");
                                    return;
                                }
                            }
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        tokenSourceEnemyParty = null;
                        tokenSourceMyParty = null;
                        return;
                    }
                }
                // Outside full auto mode, the next poll waits CoolTime seconds so the same screen
                // isn't captured again at once.
                dispatcherTimerCapture.Interval = new TimeSpan(0, 0, 0, Properties.Settings.Default.CoolTime, 0);
                dispatcherTimerCapture.Start();
            }
        }

        /// <summary>
        /// Reads the player's name plate at its fixed 1920-layout position, with spaces removed, or
        /// "" when the screen copy or the OCR gives nothing.
        /// </summary>
        private async Task<string> ReadMyNameAsync()
        {
            double magnification = Properties.Settings.Default.ScreenRect.Width / 1920;
            Rect reductionMyNameRect = new Rect(
                Properties.Settings.Default.ScreenRect.Left + defaultMyNameRect.Left * magnification,
                Properties.Settings.Default.ScreenRect.Top + defaultMyNameRect.Top * magnification,
                defaultMyNameRect.Width * magnification,
                defaultMyNameRect.Height * magnification);
            OcrResult ocrResultName = await BitmapToTextAsync(reductionMyNameRect, false).ConfigureAwait(true);
            if (ocrResultName == null) return "";
            return ocrResultName.Text.Replace(" ", "");
        }

        /// <summary>
        /// Reads a fixed 438×50 strip at (260, 884) in the 1920 layout and returns its text without
        /// spaces, or an empty string when nothing was read.
        /// </summary>
        private async Task<string> ReadWatingTextAsync(bool isEnemy)
        {
            double x = 260;
            // メッセージを読み取り
            double magnification = Properties.Settings.Default.ScreenRect.Width / 1920;
            Rect reductionWatingRect = new Rect(
                Properties.Settings.Default.ScreenRect.Left + x * magnification,
                Properties.Settings.Default.ScreenRect.Top + 884 * magnification, 438 * magnification, 50 * magnification);
            OcrResult ocrResultName = await BitmapToTextAsync(reductionWatingRect, true).ConfigureAwait(true);
            if (ocrResultName == null || ocrResultName.Text == "") return "";
            return ocrResultName.Text.Replace(" ", "");
        }

        /// <summary>
        /// Finds up to six members in a team image on a worker thread. Each round matches the
        /// template list against the current image, then paints the match black so the next round
        /// finds a different member; rounds after the first miss repeat the search and find
        /// nothing. Slots fill from 0 in the order found, which follows PokemonDataList rather than
        /// screen position, while Rect keeps the position. Returns true when at least one member
        /// was found.
        /// </summary>
        private bool SetPokemons(CancellationToken token, Stream stream, PokemonData[] pokemons)
        {
            // All six slots are reset first, so a read that finds fewer leaves the rest empty, and
            // a cancelled read leaves every slot reset.
            for (int i = 0; i < 6; i++) pokemons[i].Reset();
            bool result = false;
            List<PokemonData> tempPokemons = new List<PokemonData>();
            using (Bitmap tempBitmap = new Bitmap(stream))
            {
                for (int i = 0; i < 6; i++)
                {
                    token.ThrowIfCancellationRequested();
                    PokemonData pokemonData = null;
                    using (MemoryStream tempStream = new MemoryStream())
                    {
                        // The image is encoded again each round, so the matcher sees the black
                        // boxes from earlier rounds.
                        tempBitmap.Save(tempStream, System.Drawing.Imaging.ImageFormat.Png);
                        pokemonData = GetMatchingPokemonSwsh(tempStream);
                    }
                    if (pokemonData != null)
                    {
                        using (Graphics graphics = Graphics.FromImage(tempBitmap))
                        {
                            System.Drawing.Rectangle pokemonRectangle = new System.Drawing.Rectangle((int)pokemonData.Rect.X, (int)pokemonData.Rect.Y, (int)pokemonData.Rect.Width, (int)pokemonData.Rect.Height);
                            graphics.FillRectangle(System.Drawing.Brushes.Black, pokemonRectangle);
                        }
                        tempPokemons.Add(pokemonData);
                    }
                }
            }
            for (int i = 0; i < tempPokemons.Count; i++)
            {
                result = true;
                pokemons[i].Names = tempPokemons[i].Names;
                pokemons[i].Id = tempPokemons[i].Id;
                pokemons[i].PokedexNumber = tempPokemons[i].PokedexNumber;
                pokemons[i].Rect = tempPokemons[i].Rect;
            }
            return result;
        }

        /// <summary>
        /// Returns the first template in PokemonDataList order that passes the threshold, not the
        /// best-scoring one, so when two templates pass, the one sorted earlier wins.
        /// </summary>
        private PokemonData GetMatchingPokemonSwsh(Stream stream)
        {
            foreach (var data in PokemonDataList)
            {
                var tempPokemon = GetMatchingPokemon(data, stream);
                if (tempPokemon != null) return tempPokemon;
            }
            return null;
        }

        /// <summary>
        /// The copy keeps the template's data and takes Rect from the match, in pixels of the party
        /// image. The template stream is shared by the party reads that run at the same time, so
        /// one match at a time reads it.
        /// </summary>
        private PokemonData GetMatchingPokemon(PokemonData pokemon, Stream stream)
        {
            if (pokemon == null) return null;
            SimpleRect rect = null;
            lock (pokemon.Stream) rect = TemplateMatchingToSimpleRect(pokemon.Stream, stream, Properties.Settings.Default.PokemonPictureThreshold);
            if (rect != null)
            {
                return new PokemonData(pokemon)
                {
                    Rect = rect
                };
            }

            return null;
        }

        /// <summary>
        /// Finds streamSmall in streamBig by normalised correlation on grayscale copies and returns
        /// the best location with the template's size. Returns null when the best score is below
        /// threshold or anything throws, for example when the template is larger than the image.
        /// The template is first scaled from the 1920×1080 layout to ScreenRect's size: at 1280×720
        /// both factors are 2/3, so a 120×90 template is searched as 80×60.
        /// </summary>
        private SimpleRectLibrary.SimpleRect TemplateMatchingToSimpleRect(Stream streamSmall, Stream streamBig, double threshold)
        {
            try
            {
                using (Bitmap bitmapBig = new Bitmap(streamBig))
                using (Bitmap bitmapSmall = new Bitmap(streamSmall))
                using (Mat matBig = bitmapBig.ToMat())
                using (Mat matSmall = bitmapSmall.ToMat())
                {
                    using (Mat mat = new Mat())
                    {
                        Cv2.CvtColor(matBig, matBig, ColorConversionCodes.RGBA2GRAY);
                        Cv2.CvtColor(matSmall, matSmall, ColorConversionCodes.RGBA2GRAY);
                        OpenCvSharp.Point minPoint, maxPoint;
                        double minValue, maxValue;
                        if (Properties.Settings.Default.ScreenRect.Width != 1920 || Properties.Settings.Default.ScreenRect.Height != 1080)
                        {
                            double widthMagnification = Properties.Settings.Default.ScreenRect.Width / 1920;
                            double heightMagnification = Properties.Settings.Default.ScreenRect.Height / 1080;
                            Cv2.Resize(matSmall, matSmall, new OpenCvSharp.Size(), widthMagnification, heightMagnification, InterpolationFlags.Cubic);
                        }
                        // Normalised correlation scores run from -1 to 1, with 1 a perfect match,
                        // so the maximum marks the best place.
                        Cv2.MatchTemplate(matBig, matSmall, mat, TemplateMatchModes.CCoeffNormed);
                        Cv2.MinMaxLoc(mat, out minValue, out maxValue, out minPoint, out maxPoint);
                        if (maxValue >= threshold)
                        {
                            // The rectangle uses the scaled template size, so it covers the match
                            // in streamBig's pixels.
                            return new SimpleRectLibrary.SimpleRect(maxPoint.X, maxPoint.Y, matSmall.Width, matSmall.Height);
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// The dialog edits the enemy canvas's CaptureRect object bound to it, and Window_Closing
        /// stores that rectangle.
        /// </summary>
        private void MenuEnemyPartyPosition_Click(object sender, RoutedEventArgs e)
        {
            var capturePositionWindow = new CapturePositionWindow(Properties.Resources.StringEnemyPartyPosition) { DataContext = ppcCanvas.CaptureRect };
            capturePositionWindow.ShowDialog();
        }

        /// <summary>
        /// Holding Shift in full auto mode shows every loaded template instead of the options
        /// dialog. Otherwise the options dialog runs, and afterwards background images and the
        /// capture timer are brought in line with the settings, whether or not anything changed.
        /// </summary>
        private void MenuOption_Click(object sender, RoutedEventArgs e)
        {
            if (isFullAuto && (Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) > 0)
            {
                var pokemonlist = new ObservableCollection<BitmapSource>();
                foreach (var pokemon in PokemonDataList)
                {
                    // Matching reads the same stream and leaves it past its start.
                    pokemon.Stream.Position = 0;
                    BitmapSource icon = BitmapFrame.Create(pokemon.Stream,
                        BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                    pokemonlist.Add(icon);
                }
                var pokemonPictureWindow = new PokemonPictureWindow
                {
                    listView = { ItemsSource = pokemonlist }
                };
                pokemonPictureWindow.ShowDialog();
            }
            else
            {
                var optionWindow = new OptionWindow();
                optionWindow.ShowDialog();
                if (optionWindow.IsReset)
                {
                    // Reset returns every setting to its default. The save folder is then set
                    // again as in the constructor, and both canvases drop their capture, items and
                    // marks.
                    Properties.Settings.Default.Reset();
                    Properties.Settings.Default.SaveFolderName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\PokemonPartyCaptureSwSh";
                    ppcCanvas.CaptureRect = Properties.Settings.Default.EnemyPartyCaptureRect;
                    myPartyWindow.ppcCanvas.CaptureRect = Properties.Settings.Default.MyPartyCaptureRect;
                    ppcCanvas.canvasItems.Children.Clear();
                    ppcCanvas.imageCapture.Source = null;
                    ppcCanvas.ClearInkCanvasAndOption();
                    myPartyWindow.ppcCanvas.canvasItems.Children.Clear();
                    myPartyWindow.ppcCanvas.imageCapture.Source = null;
                    myPartyWindow.ppcCanvas.ClearInkCanvasAndOption();
                }
                ppcCanvas.FileName = Properties.Settings.Default.FileNameBackImageEnemyParty;
                myPartyWindow.ppcCanvas.FileName = Properties.Settings.Default.FileNameBackImageMyParty;
                // A null background file clears the shown image; otherwise the canvas loads the
                // file.
                if (Properties.Settings.Default.FileNameBackImageEnemyParty == null)
                {
                    ppcCanvas.imageCapture.Source = null;
                }
                else
                {
                    ppcCanvas.ChangeBackImage();
                }
                if (Properties.Settings.Default.FileNameBackImageMyParty == null)
                {
                    myPartyWindow.ppcCanvas.imageCapture.Source = null;
                }
                else
                {
                    myPartyWindow.ppcCanvas.ChangeBackImage();
                }
                // The capture timer is started or stopped only when its state differs from
                // IsAutoCapture.
                if (Properties.Settings.Default.IsAutoCapture && !dispatcherTimerCapture.IsEnabled)
                {
                    dispatcherTimerCapture.Start();
                }
                else if (!Properties.Settings.Default.IsAutoCapture && dispatcherTimerCapture.IsEnabled)
                {
                    dispatcherTimerCapture.Stop();
                }
            }
        }

        /// <summary>
        /// Saves state on close, then ends the process. Steps in order: auto-save the canvas, store
        /// the language and both capture rectangles, store the own canvas's item icons, write the
        /// result file and save the settings.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            httpClient.Dispose();
            // HttpClientでの通信が終わるまで時間がかかり、終了しないため、強制終了
            if (Properties.Settings.Default.IsAutoSave && isSave)
            {
                SaveImage(Properties.Resources.StringEnemyParty);
            }
            Properties.Settings.Default.Language = ComboBoxLanguage.SelectedValue.ToString();
            Properties.Settings.Default.EnemyPartyCaptureRect = ppcCanvas.CaptureRect;
            Properties.Settings.Default.MyPartyCaptureRect = myPartyWindow.ppcCanvas.CaptureRect;
            // 次回起動時に表示するアイテムを保存する
            List<ItemClass> itemClasses = new List<ItemClass>();
            // Each child of canvasItems is taken as a Thumb whose template holds an Image; its
            // position and image source are what the constructor restores at the next start.
            if (myPartyWindow.ppcCanvas.canvasItems.Children.Count > 0)
            {
                foreach (System.Windows.Controls.Primitives.Thumb thumb in myPartyWindow.ppcCanvas.canvasItems.Children)
                {
                    System.Windows.Controls.Image image = ((System.Windows.Controls.Image)thumb.Template.LoadContent());
                    itemClasses.Add(new ItemClass(new Point(Canvas.GetLeft(thumb), Canvas.GetTop(thumb)), "", image.Source.ToString()));
                }
            }
            Properties.Settings.Default.ItemClassList = itemClasses;
            SaveBattleResult();
            Properties.Settings.Default.Save();
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Writes the result file only in full auto mode after at least one battle. The rate is
        /// wins over all battles, with draws and unknown results included, rounded to one decimal
        /// away from zero: 2 of 3 gives 66.7 and 1 of 8 gives 12.5.
        /// </summary>
        private void SaveBattleResult()
        {
            if (!isFullAuto) return;
            int n = battleResultWindow.BattleCount;
            int win = battleResultWindow.BattleWinCount;
            int lose = battleResultWindow.BattleLoseCount;
            // 対戦数が0で処理を抜ける
            if (n == 0) return;
            double rate = Math.Round((double)win / n * 100, 1, MidpointRounding.AwayFromZero);
            // The file goes into the result subfolder of SaveFolderName, named by
            // FileOperation.GetTime(); the summary line comes first, then every stored battle
            // line.
            string filename = $@"{Properties.Settings.Default.SaveFolderName}\{Properties.Resources.StringBattleResult}\";
            filename += $"{FileOperation.GetTime()}.txt";
            var summary = string.Format("{0}戦, {1}勝, {2}敗, 勝率{3}%", n, win, lose, rate);
            // 対戦結果をファイルにsaveする
            using (StreamWriter sw = new StreamWriter(filename))
            {
                sw.WriteLine(summary);
                foreach (string line in BattleResults)
                {
                    sw.WriteLine(line);
                }
            }
        }

        private void MenuMyPartyPosition_Click(object sender, RoutedEventArgs e)
        {
            var capturePositionWindow = new CapturePositionWindow(Properties.Resources.StringMyPartyPosition) { DataContext = myPartyWindow.ppcCanvas.CaptureRect };
            capturePositionWindow.ShowDialog();
        }

        /// <summary>
        /// Stores the canvas height into the saved window rectangle; that height leaves out the
        /// extra 100 added while the pointer is over the window.
        /// </summary>
        private void MenuClose_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.MainWindowRect.Height = ppcCanvas.CanvasHeight;
            Close();
        }

        /// <summary>
        /// Both reference pixels must equal their stored ARGB values exactly. isPopUp adds a message
        /// box either way, and errors count as not matched.
        /// </summary>
        private bool CaptureCheck(bool isPopUp)
        {
            try
            {
                // Each reference pixel is a 1×1 screen copy at the position set through the colour
                // pick menus.
                System.Drawing.Color enemyColor = GetPixelColor(Properties.Settings.Default.EnemyColorPosition.X, Properties.Settings.Default.EnemyColorPosition.Y);
                System.Drawing.Color myColor = GetPixelColor(Properties.Settings.Default.MyColorPosition.X, Properties.Settings.Default.MyColorPosition.Y);
                if (enemyColor.ToArgb() == Properties.Settings.Default.EnemyColor.ToArgb() && myColor.ToArgb() == Properties.Settings.Default.MyColor.ToArgb())
                {
                    if (isPopUp) MessageBox.Show(Properties.Resources.StringRead);
                    return true;
                }
                else
                {
                    if (isPopUp) MessageBox.Show(Properties.Resources.StringNotRead);
                }
            }
            catch (Exception exception)
            {
                Console.Write(exception);
            }
            return false;
        }

        /// <summary>
        /// Turns OCR lines into tokens and finds the name of the member a message is about, along
        /// with the side and the action. Phrases for send-out, down, drag-out and illusion are
        /// tried first; when none gives a name, DecisionItem looks for an item event. Returns the
        /// name with particles removed, or null.
        /// </summary>
        private string CutOutPokemonName(List<OcrLine> ocrLines, out bool isEnemy, out ActionEnum action, out string option)
        {
            var textList = new List<string>();
            string allText = "";
            isEnemy = false;
            action = ActionEnum.None;
            option = "";
            foreach (var ocrLine in ocrLines)
            {
                // Words are joined, with a space inserted only where the gap between words is
                // wider than 2% of the screen width, 38.4 px at 1920, so close words form one
                // token. A line with a single word adds nothing in this loop.
                for (int i = 0; i < ocrLine.Words.Count - 1; i++)
                {
                    OcrWord word1 = ocrLine.Words[i];
                    OcrWord word2 = ocrLine.Words[i + 1];
                    double margin = word2.BoundingRect.Left - word1.BoundingRect.Right;
                    double validMargin = Properties.Settings.Default.ScreenRect.Width * 0.02;
                    allText += word1.Text;
                    if (margin > validMargin) allText += " ";
                    if (i == ocrLine.Words.Count - 2) allText += word2.Text;
                }
                allText += " ";
            }
            // Only the last line's single word is added back, without spaces.
            if (ocrLines.Last().Words.Count == 1) allText += ocrLines.Last().Text.Replace(" ", "");
            // Exclamation marks, slashes and full stops become token breaks.
            allText = allText.Replace("!", " ").Replace("！", " ").Replace("/", " ").Replace("／", " ").Replace(".", " ");
            textList = allText.Split(' ').ToList();

            // アニポケ対策
            foreach (var anotherName in AnotherNamesList)
            {
                // An alias is removed when a token's prefix of the alias's length lies within half
                // the alias length; Replace removes every occurrence of that prefix text from the
                // token.
                for (int j = 0; j < textList.Count(); j++)
                {
                    if (textList[j].Length >= anotherName.Length)
                    {
                        var subString = textList[j].Substring(0, anotherName.Length);
                        if (LevenshteinDistance.Compute(subString, anotherName) <= anotherName.Length / 2)
                        {
                            textList[j] = textList[j].Replace(subString, "");
                        }
                    }
                }
            }
            // 「HPが」が「Hが」と誤認される対策
            textList.RemoveAll(text => text.Length == 1);
            // Empty tokens come from repeated spaces; at least two tokens must remain.
            textList.RemoveAll(text => text == "");
            if (textList.Count < 2) return null;
            string testPokemonName = "";
            // Later phrase matches overwrite earlier ones; only the enemy send-out phrase ends the
            // scan.
            for (int i = 0; i < textList.Count(); i++)
            {
                if (textList[i] == "" || textList[i] == " ") continue;
                if (LevenshteinDistance.Compute(textList[i], "くりだした") <= "くりだした".Length / 2)
                {
                    // The first enemy send-out of a battle also sets enemyName from the first
                    // token with every は removed, and it stays until the next full-auto capture
                    // clears it. For this phrase the name is the second-to-last token.
                    if (enemyName == "") enemyName = textList[0].Replace("は", "");
                    isEnemy = true;
                    action = ActionEnum.SentOut;
                    testPokemonName = textList[textList.Count() - 2];
                    break;
                }
                else if (LevenshteinDistance.Compute(textList[i], "たおれた") < "たおれた".Length / 2)
                {
                    // The down phrase uses a strict bound, under 2 for its four characters, so at
                    // most a distance of 1. Its side comes from the first token, as in
                    // DecisionItem.
                    if (LevenshteinDistance.Compute(textList[0], "相手の") <= "相手の".Length / 2 ||
                        LevenshteinDistance.Compute(textList[0], "あいての") <= "あいての".Length / 2 ||
                        LevenshteinDistance.Compute(textList[0], enemyName) <= enemyName.Length / 2)
                    {
                        isEnemy = true;
                    }
                    else
                    {
                        isEnemy = false;
                    }
                    action = ActionEnum.Down;
                    testPokemonName = textList[textList.Count() - 2];
                }
                else if (LevenshteinDistance.Compute(textList[i], "ゆけっ") <= "ゆけっ".Length / 2 ||
                    LevenshteinDistance.Compute(textList[i], "がんばれ") <= "がんばれ".Length / 2 ||
                    LevenshteinDistance.Compute(textList[i], "任せた") <= "任せた".Length / 2 ||
                    LevenshteinDistance.Compute(textList[i], "まかせた") <= "まかせた".Length / 2 - 1 ||
                    LevenshteinDistance.Compute(textList[i], "あとすこしだ") <= "あとすこしだ".Length / 2 ||
                    LevenshteinDistance.Compute(textList[i], "チャンスだ") <= "チャンスだ".Length / 2)
                {
                    // These own send-out phrases put the name last. One of them allows only 1
                    // instead of 2, since 4 / 2 - 1 is 1.
                    isEnemy = false;
                    action = ActionEnum.SentOut;
                    testPokemonName = textList.Last();
                }
                else if (LevenshteinDistance.Compute(textList[i], "引きずりだされた") <= "引きずりだされた".Length / 2 ||
                    LevenshteinDistance.Compute(textList[i], "ひきずりだされた") <= "ひきずりだされた".Length / 2)
                {
                    if (LevenshteinDistance.Compute(textList[0], "相手の") <= "相手の".Length / 2 ||
                        LevenshteinDistance.Compute(textList[0], "あいての") <= "あいての".Length / 2 ||
                        LevenshteinDistance.Compute(textList[0], enemyName) <= enemyName.Length / 2)
                    {
                        isEnemy = true;
                    }
                    else
                    {
                        isEnemy = false;
                    }
                    // Drag-out and illusion messages take the third-from-last token and need at
                    // least three tokens; with fewer, only the side is set and this token gives no
                    // name.
                    if (textList.Count() >= 3)
                    {
                        action = ActionEnum.SentOut;
                        testPokemonName = textList[textList.Count() - 3];
                    }
                }
                else if (LevenshteinDistance.Compute(textList[i], "イリュージョン") <= "イリュージョン".Length / 2)
                {
                    if (LevenshteinDistance.Compute(textList[0], "相手の") <= "相手の".Length / 2 ||
                        LevenshteinDistance.Compute(textList[0], "あいての") <= "あいての".Length / 2 ||
                        LevenshteinDistance.Compute(textList[0], enemyName) <= enemyName.Length / 2)
                    {
                        isEnemy = true;
                    }
                    else
                    {
                        isEnemy = false;
                    }
                    if (textList.Count() >= 3)
                    {
                        action = ActionEnum.SentOut;
                        testPokemonName = textList[textList.Count() - 3];
                    }
                }
            }
            if (testPokemonName != null && testPokemonName != "")
            {
                // Every の, は and を is removed, not only a trailing one, so a name containing one
                // of these characters loses it too.
                return testPokemonName.Replace("の", "").Replace("は", "").Replace("を", "");
            }
            else
            {
                // Item results also lose 相手, besides the same particles.
                testPokemonName = DecisionItem(textList, ref isEnemy, ref action, ref option);
                if (testPokemonName != null && testPokemonName != "")
                {
                    return testPokemonName.Replace("相手", "").Replace("の", "").Replace("は", "").Replace("を", "");
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the single screen pixel at (x, y) and returns its colour from its A, R, G and B
        /// components.
        /// </summary>
        private System.Drawing.Color GetPixelColor(int x, int y)
        {
            using (Bitmap bitmap = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.CopyFromScreen(x, y, 0, 0, new System.Drawing.Size(1, 1));
                //指定した座標の色を取得
                System.Drawing.Color cr = bitmap.GetPixel(0, 0);
                return System.Drawing.Color.FromArgb(cr.A, cr.R, cr.G, cr.B);
            }
        }

        /// <summary>
        /// Copies the whole memory stream, whatever its position, into a new in-memory WinRT stream
        /// that BitmapDecoder can read. StoreAsync commits the written bytes, and FlushAsync pushes
        /// them into the stream.
        /// </summary>
        public async Task<IRandomAccessStream> ConvertToRandomAccessStreamAsync(MemoryStream memoryStream)
        {
            var result = new InMemoryRandomAccessStream();
            var outputStream = result.GetOutputStreamAt(0);
            var dw = new DataWriter(outputStream);
            var task = new Task(() => dw.WriteBytes(memoryStream.ToArray()));
            task.Start();
            await task;
            await dw.StoreAsync();
            await outputStream.FlushAsync();
            return result;
        }

        /// <summary>
        /// Decodes the image into a Bgra8, premultiplied SoftwareBitmap for the OCR engine.
        /// </summary>
        private async Task<SoftwareBitmap> LoadImageAsync(IRandomAccessStream stream)
        {
            var decoder = await BitmapDecoder.CreateAsync(stream);
            return await decoder.GetSoftwareBitmapAsync(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied);
        }

        /// <summary>
        /// Runs Windows OCR for language. Returns null when the language isn't supported or
        /// recognition throws, and writes the exception to the console.
        /// </summary>
        public async Task<OcrResult> GetOcrResultAsync(SoftwareBitmap bitmap, Language language)
        {
            try
            {
                var engine = OcrEngine.TryCreateFromLanguage(language);
                if (!OcrEngine.IsLanguageSupported(language))
                {
                    return null;
                }
                return await engine.RecognizeAsync(bitmap);
            }
            catch (Exception exception)
            {
                Console.Write(exception);
            }
            return null;
        }

        private void MenuHelpWindow_Click(object sender, RoutedEventArgs e)
        {
            var window = new HelpWindow();
            window.ShowDialog();
        }

        /// <summary>
        /// Entering records the current height as the canvas height and adds 100 for the hidden
        /// control rows; leaving shrinks the window back to the canvas height.
        /// </summary>
        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            ppcCanvas.CanvasHeight = this.Height;
            this.Height = ppcCanvas.CanvasHeight + 100;
            ppcCanvas.hiddenControlGrid.Visibility = Visibility.Visible;
            hiddenMenuGrid.Visibility = Visibility.Visible;
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Height = ppcCanvas.CanvasHeight;
            ppcCanvas.hiddenControlGrid.Visibility = Visibility.Hidden;
            hiddenMenuGrid.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hides the extra controls and shrinks both windows first, so the rendered grids show only
        /// the canvases. With IsPictureMix, both canvases go into one file named for the enemy
        /// team, or the enemy canvas alone while the own window is hidden; otherwise windowName
        /// picks which canvas is saved.
        /// </summary>
        public void SaveImage(string windowName)
        {
            this.Height = ppcCanvas.CanvasHeight;
            hiddenMenuGrid.Visibility = Visibility.Hidden;
            myPartyWindow.Height = myPartyWindow.ppcCanvas.CanvasHeight;
            ppcCanvas.hiddenControlGrid.Visibility = Visibility.Hidden;
            myPartyWindow.ppcCanvas.hiddenControlGrid.Visibility = Visibility.Hidden;
            var enemyPPC = FileOperation.GridToBitmap(ppcCanvas.gridMain);
            var mypartyPPC = FileOperation.GridToBitmap(myPartyWindow.ppcCanvas.gridMain);
            if (Properties.Settings.Default.IsPictureMix)
            {
                if (myPartyWindow.Visibility == Visibility.Hidden)
                {
                    FileOperation.SaveImage(enemyPPC, FileOperation.GetFullPath(Properties.Resources.StringEnemyParty));
                }
                else
                {
                    FileOperation.SaveImage(enemyPPC, mypartyPPC, FileOperation.GetFullPath(Properties.Resources.StringEnemyParty));
                }
            }
            else
            {
                if (windowName == Properties.Resources.StringEnemyParty)
                {
                    FileOperation.SaveImage(enemyPPC, FileOperation.GetFullPath(Properties.Resources.StringEnemyParty));
                }
                else
                {
                    FileOperation.SaveImage(mypartyPPC, FileOperation.GetFullPath(Properties.Resources.StringMyParty));
                }
            }
        }

        /// <summary>
        /// Only warns the user: the selected value is stored in Language on close and takes effect
        /// at the next start.
        /// </summary>
        private void ComboBoxLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as System.Windows.Controls.ComboBox;
            if (Properties.Settings.Default.Language == comboBox.SelectedValue.ToString()) return;
            MessageBox.Show("次回起動時から有効になります\nIt will become effective from the next startup");
        }

        /// <summary>
        /// Starts a pick for the enemy reference pixel: the next left button press records the
        /// cursor position and the colour there, and Escape in this window cancels.
        /// </summary>
        private void MenuEnemyColorPosition_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(Properties.Resources.StringEnemyColorPositionClick);
            isRgbClickEnemy = true;
            mouseHookedEventHandler = new MouseHookedEventHandler(MouseHookedEventHandler);
            mouseHook = new MouseHook(mouseHookedEventHandler);
            this.KeyUp += Window_KeyUp;
        }

        /// <summary>
        /// Escape ends a pending pick, after which the hook handler ignores clicks because
        /// mouseHook is null.
        /// </summary>
        private void Window_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape && mouseHook != null)
            {
                mouseHookedEventHandler -= MouseHookedEventHandler;
                mouseHook = null;
                this.KeyUp -= Window_KeyUp;
                MessageBox.Show(Properties.Resources.StringCancel);
            }
        }

        /// <summary>
        /// Chooses which reference pixel the next pick sets.
        /// </summary>
        private bool isRgbClickEnemy = true;
        /// <summary>
        /// On a left button press while a pick is pending, the pick ends, and the cursor position
        /// and its colour become the chosen side's reference, which CaptureCheck then compares
        /// against.
        /// </summary>
        private void MouseHookedEventHandler(object obj, MouseHookedEventArgs args)
        {
            if (args.Message == MouseMessage.LDown && mouseHook != null)
            {
                mouseHookedEventHandler -= MouseHookedEventHandler;
                mouseHook = null;
                this.KeyUp -= Window_KeyUp;
                System.Drawing.Point p = System.Windows.Forms.Cursor.Position;
                if (isRgbClickEnemy)
                {
                    Properties.Settings.Default.EnemyColorPosition = p;
                    Properties.Settings.Default.EnemyColor = GetPixelColor(Properties.Settings.Default.EnemyColorPosition.X, Properties.Settings.Default.EnemyColorPosition.Y);
                }
                else
                {
                    Properties.Settings.Default.MyColorPosition = p;
                    Properties.Settings.Default.MyColor = GetPixelColor(Properties.Settings.Default.MyColorPosition.X, Properties.Settings.Default.MyColorPosition.Y);
                }
                MessageBox.Show(Properties.Resources.StringGotColor);
            }
        }

        private void MenuMyColorPosition_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(Properties.Resources.StringMyColorPositionClick);
            isRgbClickEnemy = false;
            mouseHookedEventHandler = new MouseHookedEventHandler(MouseHookedEventHandler);
            mouseHook = new MouseHook(mouseHookedEventHandler);
            this.KeyUp += Window_KeyUp;
        }

        /// <summary>
        /// Any difference between the fetched text and the file version prompts an update, not only
        /// a newer version. Choosing OK launches Updater with the URL, the name and the current
        /// version, then closes this window, which exits the process. A failed check shows its
        /// message.
        /// </summary>
        private void MenuUpdateCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string newVersion = null;
                var url = Properties.Resources.StringAppUrl + "latest";
                using (System.Net.WebClient wc = new System.Net.WebClient())
                using (Stream stream = wc.OpenRead(url))
                using (var sr = new StreamReader(stream, Encoding.GetEncoding(51932)))
                {
                    newVersion = sr.ReadToEnd();
                }
                string oldVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
                if (newVersion != oldVersion)
                {
                    var result = MessageBox.Show(Properties.Resources.StringUpdateAvailable, "Update", MessageBoxButton.OKCancel);
                    if (result == MessageBoxResult.OK)
                    {
                        Process.Start("Updater", Properties.Resources.StringAppUrl + " " + Properties.Resources.StringAppName + " " + oldVersion);
                        Close();
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.StringNoUpdate);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Turns on full auto mode, which only works with the first entry of the language box
        /// selected. Resources load on a worker thread. On success capture restarts at CaptureTime
        /// and the helper windows show, the own data window only while the own window is visible.
        /// On failure the menu check is taken back.
        /// </summary>
        private async void MenuFullAuto_Click(object sender, RoutedEventArgs e)
        {
            if (ComboBoxLanguage.SelectedIndex != 0)
            {
                MessageBox.Show("Sorry, full auto mode only supports Japanese (yet).");
                return;
            }
            if (!isFullAuto && !MenuFullAuto.IsChecked)
            {
                MenuFullAuto.IsChecked = true;
                if (await Task.Run(() => { return LoadResources(); }).ConfigureAwait(true))
                {
                    isFullAuto = true;
                    dispatcherTimerCapture.Stop();
                    dispatcherTimerCapture.Interval = new TimeSpan(0, 0, 0, 0, Properties.Settings.Default.CaptureTime);
                    dispatcherTimerCapture.Start();
                    fullAutoWindow.AddMessage("キャプチャー開始");
                    fullAutoWindow.Visibility = Visibility.Visible;
                    fullAutoWindow.enemyDataWindow.Visibility = Visibility.Visible;
                    battleResultWindow.Visibility = Visibility.Visible;
                    if (myPartyWindow.Visibility == Visibility.Visible)
                    {
                        fullAutoWindow.myDataWindow.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    MenuFullAuto.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Records a finished battle and goes back to looking for a team. Every call adds to
        /// BattleCount, but only Win and Lose have their own counters, so draws and unknown results
        /// count only as battles.
        /// </summary>
        private void BattleEnd(BattleEndTypeEnum battleEndType)
        {
            fullAutoWindow.ClearPokemonNameAndMessage();
            battleResultWindow.BattleCount++;
            if (battleEndType == BattleEndTypeEnum.Win)
            {
                battleResultWindow.BattleWinCount++;
                fullAutoWindow.AddMessage("WIN");
            }
            else if (battleEndType == BattleEndTypeEnum.Lose)
            {
                battleResultWindow.BattleLoseCount++;
                fullAutoWindow.AddMessage("LOSE");
            }
            else if (battleEndType == BattleEndTypeEnum.Draw)
            {
                fullAutoWindow.AddMessage("DRAW");
            }
            else
            {

            }
            // The battle's lines are stored before capture restarts, since the next team read
            // resets the slots they come from.
            AddBattleResult();
            DrawCanvasBattleResult(battleEndType);
            dispatcherTimerCapture.Interval = new TimeSpan(0, 0, 0, 0, Properties.Settings.Default.CaptureTime);
            dispatcherTimerCapture.Start();
            fullAutoWindow.AddMessage("ポケモン画像認識開始");
        }

        /// <summary>
        /// Adds a header with the battle number and one line per recognised slot, own side first.
        /// Each line holds side and slot number, Names[1], the selection number Order + 1 or 非選出,
        /// and the item or なし; a member sent out first shows 選出順1.
        /// </summary>
        private void AddBattleResult()
        {
            var resultLines = new List<string>();
            for (int i = 0; i < MyPokemons.Length; i++)
            {
                if (MyPokemons[i] != null && MyPokemons[i].Names.Count >= 2)
                {
                    string result = $"自分{i + 1}";
                    result += "," + MyPokemons[i].Names[1];
                    if (MyPokemons[i].Order >= 0) result += $",選出順{MyPokemons[i].Order + 1}";
                    else result += ",非選出";
                    if (MyPokemons[i].Item != "") result += "," + MyPokemons[i].Item;
                    else result += ",なし";
                    resultLines.Add(result);
                }
            }
            for (int i = 0; i < EnemyPokemons.Length; i++)
            {
                if (EnemyPokemons[i] != null && EnemyPokemons[i].Names.Count >= 2)
                {
                    string result = $"相手{i + 1}";
                    result += ", " + EnemyPokemons[i].Names[1];
                    if (EnemyPokemons[i].Order >= 0) result += $",選出順{EnemyPokemons[i].Order + 1}";
                    else result += ",非選出";
                    if (EnemyPokemons[i].Item != "") result += "," + EnemyPokemons[i].Item;
                    else result += ",なし";
                    resultLines.Add(result);
                }
            }
            BattleResults.Add(string.Format("{0}戦目", battleResultWindow.BattleCount));
            foreach (string result in resultLines)
            {
                BattleResults.Add(result);
            }
        }

        private async Task LoadRankBattle()
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, "https://api.battle.pokemon-home.com/cbd/competition/rankmatch/list");
                request.Headers.TryAddWithoutValidation("accept", "application/json, text/javascript, */*; q=0.01");
                request.Headers.TryAddWithoutValidation("countrycode", "304");
                request.Headers.TryAddWithoutValidation("authorization", "Bearer");
                request.Headers.TryAddWithoutValidation("langcode", "1");
                request.Headers.TryAddWithoutValidation("user-agent", "Mozilla/5.0 (Linux; Android 8.0; Pixel 2 Build/OPD3.170816.012) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/83.0.4103.61 Mobile Safari/537.36");
                request.Content = new StringContent("{\"soft\":\"Sw\"}");
                request.Content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                var response = await httpClient.SendAsync(request).ConfigureAwait(true);
                var text = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
            }
            catch
            {
                Console.WriteLine("\nException Caught!");
            }
        }

        private bool LoadCsvs()
        {
            fullAutoWindow.LoadAbilitiesCsv();
            fullAutoWindow.LoadPokemonCsv();
            return false;
        }

        /// <summary>
        /// Adds the first two comma-separated fields of each line as key and value; a repeated key
        /// makes Add throw, and a line without a comma throws at csv[1].
        /// </summary>
        private void LoadCsv(string fileName, Dictionary<string, string> dictionary)
        {
            var uri = new Uri($"pack://application:,,,/Resources/{fileName}.csv", UriKind.Absolute);
            StreamResourceInfo csvStreamInfo = Application.GetResourceStream(uri);
            using (StreamReader sr = new StreamReader(csvStreamInfo.Stream))
            {
                while (sr.EndOfStream == false)
                {
                    var csv = sr.ReadLine().Split(',');
                    dictionary.Add(csv[0], csv[1]);
                }
            }
        }

        /// <summary>
        /// Stores each line whole under its line number, counting from 1.
        /// </summary>
        private void LoadPokeCsv()
        {
            var uri = new Uri($"pack://application:,,,/Resources/poke.csv", UriKind.Absolute);
            StreamResourceInfo csvStreamInfo = Application.GetResourceStream(uri);
            using (StreamReader sr = new StreamReader(csvStreamInfo.Stream))
            {
                int i = 1;
                while (sr.EndOfStream == false)
                {
                    var csv = sr.ReadLine();
                    pokemonNames.Add(i.ToString(), csv);
                    i++;
                }
            }
        }

        /// <summary>
        /// Encodes the canvas's captured image as PNG into memoryStream and returns it with its
        /// position at the end. imageCapture.Source must hold a BitmapSource.
        /// </summary>
        private MemoryStream PPCCanvasToMemoryStream(PPCCanvas canvas, MemoryStream memoryStream)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(canvas.imageCapture.Source as BitmapSource));
            encoder.Save(memoryStream);
            return memoryStream;
        }

        /// <summary>
        /// When IsDrawPokemonName is set, labels each recognised slot with Names[1], 8 px above the
        /// centre of its picture. The label is kept in ThumbName so a nickname can replace it
        /// later.
        /// </summary>
        private void DrawTexts(PPCCanvas canvas, PokemonData[] pokemons)
        {
            foreach (var pokemon in pokemons)
            {
                if (pokemon.Names.Count > 0 && Properties.Settings.Default.IsDrawPokemonName)
                {
                    pokemon.ThumbName = canvas.DrawText(pokemon.Rect.Left + pokemon.Rect.Width / 2, pokemon.Rect.Top - 8, pokemon.Names[1], 16, Colors.Black, false);
                }
            }
        }
    }
}
