/*
 * Defines the user-scoped application settings, each stored under its property name through the
 * ApplicationSettingsBase indexer and cast back to its declared type on read. Values come from the
 * default attribute until the user's saved settings hold one, and changes persist only when Save
 * is called. Window and capture rectangles are stored as XML-serialized SimpleRect, the item list
 * as an XML list of ItemClass, and the rest through type converters.
 */
namespace PokemonPartyCaptureSwSh.Properties
{
    /// <summary>
    /// アプリケーションの設定。ユーザーごとに保存され、XAML からもバインドされる。
    /// </summary>
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one instance so that every access goes through a lock; all code
        /// reaches it through Default.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Returns the same instance each time, so a change made anywhere is seen everywhere and
        /// raises PropertyChanged for XAML bindings.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// ゲーム画面の位置と大きさ
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<SimpleRect xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <X>0</X>\r\n  <Y>0</Y>\r\n  <Width>1920</Width>\r\n  <Height>1080</Height>\r\n</SimpleRect>")]
        public global::SimpleRectLibrary.SimpleRect ScreenRect
        {
            // The indexer key must match the property name exactly or
            // SettingsPropertyNotFoundException is thrown; the default covers a 1920x1080 area at
            // the origin.
            get { return ((global::SimpleRectLibrary.SimpleRect)(this["ScreenRect"])); }
            set { this["ScreenRect"] = value; }
        }

        /// <summary>
        /// Default: 390 wide and 400 high at (100, 100).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<SimpleRect xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <X>100</X>\r\n  <Y>100</Y>\r\n  <Width>390</Width>\r\n  <Height>400</Height>\r\n</SimpleRect>")]
        public global::SimpleRectLibrary.SimpleRect MainWindowRect
        {
            get { return ((global::SimpleRectLibrary.SimpleRect)(this["MainWindowRect"])); }
            set { this["MainWindowRect"] = value; }
        }

        /// <summary>
        /// Default: 140 by 720 at (1200, 185), inside the 1920x1080 area of ScreenRect's default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<SimpleRect xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <X>1200</X>\r\n  <Y>185</Y>\r\n  <Width>140</Width>\r\n  <Height>720</Height>\r\n</SimpleRect>")]
        public global::SimpleRectLibrary.SimpleRect EnemyPartyCaptureRect
        {
            get { return ((global::SimpleRectLibrary.SimpleRect)(this["EnemyPartyCaptureRect"])); }
            set { this["EnemyPartyCaptureRect"] = value; }
        }

        /// <summary>
        /// Default: the same 140 by 720 size as the enemy rectangle, placed at (300, 185).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<SimpleRect xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <X>300</X>\r\n  <Y>185</Y>\r\n  <Width>140</Width>\r\n  <Height>720</Height>\r\n</SimpleRect>")]
        public global::SimpleRectLibrary.SimpleRect MyPartyCaptureRect
        {
            get { return ((global::SimpleRectLibrary.SimpleRect)(this["MyPartyCaptureRect"])); }
            set { this["MyPartyCaptureRect"] = value; }
        }

        /// <summary>
        /// Default: 360 by 560 at (1520, 100).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<SimpleRect xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <X>1520</X>\r\n  <Y>100</Y>\r\n  <Width>360</Width>\r\n  <Height>560</Height>\r\n</SimpleRect>")]
        public global::SimpleRectLibrary.SimpleRect EnemyDataWindowRect
        {
            get { return ((global::SimpleRectLibrary.SimpleRect)(this["EnemyDataWindowRect"])); }
            set { this["EnemyDataWindowRect"] = value; }
        }

        /// <summary>
        /// Default: 360 by 560 at (40, 100), the same size as the enemy data window but on the
        /// left.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<SimpleRect xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <X>40</X>\r\n  <Y>100</Y>\r\n  <Width>360</Width>\r\n  <Height>560</Height>\r\n</SimpleRect>")]
        public global::SimpleRectLibrary.SimpleRect MyDataWindowRect
        {
            get { return ((global::SimpleRectLibrary.SimpleRect)(this["MyDataWindowRect"])); }
            set { this["MyDataWindowRect"] = value; }
        }

        /// <summary>
        /// Default: 240 by 120 at (860, 20).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<SimpleRect xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <X>860</X>\r\n  <Y>20</Y>\r\n  <Width>240</Width>\r\n  <Height>120</Height>\r\n</SimpleRect>")]
        public global::SimpleRectLibrary.SimpleRect BattleResultWindowRect
        {
            get { return ((global::SimpleRectLibrary.SimpleRect)(this["BattleResultWindowRect"])); }
            set { this["BattleResultWindowRect"] = value; }
        }

        /// <summary>
        /// 画面を読み取る間隔 (ms、350 から 600)
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int CaptureTime
        {
            // The default 500 ms lies inside the 350 to 600 range in the summary; the setter
            // itself accepts any int.
            get { return ((int)(this["CaptureTime"])); }
            set { this["CaptureTime"] = value; }
        }

        /// <summary>
        /// 自動キャプチャ後に次を待つ時間 (s)
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int CoolTime
        {
            // Default 30 s.
            get { return ((int)(this["CoolTime"])); }
            set { this["CoolTime"] = value; }
        }

        /// <summary>
        /// キャプチャまでの待ち時間 (ms)
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int CaptureDelay
        {
            // Default 1000 ms, one second.
            get { return ((int)(this["CaptureDelay"])); }
            set { this["CaptureDelay"] = value; }
        }

        /// <summary>
        /// Default 10; the setter accepts any int, negative values included.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int PartyMargin
        {
            get { return ((int)(this["PartyMargin"])); }
            set { this["PartyMargin"] = value; }
        }

        /// <summary>
        /// Default 10, the same as PartyMargin.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int MessageMargin
        {
            get { return ((int)(this["MessageMargin"])); }
            set { this["MessageMargin"] = value; }
        }

        /// <summary>
        /// Default 10.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int PokemonNameMargin
        {
            get { return ((int)(this["PokemonNameMargin"])); }
            set { this["PokemonNameMargin"] = value; }
        }

        /// <summary>
        /// Default 30.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int TextSize
        {
            get { return ((int)(this["TextSize"])); }
            set { this["TextSize"] = value; }
        }

        /// <summary>
        /// Default 3.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int PenThickness
        {
            get { return ((int)(this["PenThickness"])); }
            set { this["PenThickness"] = value; }
        }

        /// <summary>
        /// Default 30, the same as TextSize.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int ItemSize
        {
            get { return ((int)(this["ItemSize"])); }
            set { this["ItemSize"] = value; }
        }

        /// <summary>
        /// OCR とポケモン名の言語番号
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LanguageNum
        {
            // Default 0; stored as an int index, unlike Language, which holds a culture name.
            get { return ((int)(this["LanguageNum"])); }
            set { this["LanguageNum"] = value; }
        }

        /// <summary>
        /// Default 0, stored as an int.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int EnemyPartyMode
        {
            get { return ((int)(this["EnemyPartyMode"])); }
            set { this["EnemyPartyMode"] = value; }
        }

        /// <summary>
        /// Default 0, the same as EnemyPartyMode.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MyPartyMode
        {
            get { return ((int)(this["MyPartyMode"])); }
            set { this["MyPartyMode"] = value; }
        }

        /// <summary>
        /// A double with default 1.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double ResizeNumber
        {
            get { return ((double)(this["ResizeNumber"])); }
            set { this["ResizeNumber"] = value; }
        }

        /// <summary>
        /// テンプレートマッチングの一致とみなす値 (CCoeffNormed)
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.8")]
        public double PokemonPictureThreshold
        {
            // CCoeffNormed scores run from -1 to 1 with 1 a perfect match, so the default 0.8
            // demands a close but not exact match.
            get { return ((double)(this["PokemonPictureThreshold"])); }
            set { this["PokemonPictureThreshold"] = value; }
        }

        /// <summary>
        /// Boolean defaults are parsed from the strings True and False; this one starts False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUpgrated
        {
            get { return ((bool)(this["IsUpgrated"])); }
            set { this["IsUpgrated"] = value; }
        }

        /// <summary>
        /// Starts False, so automatic capture is off on a first run.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsAutoCapture
        {
            get { return ((bool)(this["IsAutoCapture"])); }
            set { this["IsAutoCapture"] = value; }
        }

        /// <summary>
        /// Starts False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsAutoSave
        {
            get { return ((bool)(this["IsAutoSave"])); }
            set { this["IsAutoSave"] = value; }
        }

        /// <summary>
        /// Starts True.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsAutoSize
        {
            get { return ((bool)(this["IsAutoSize"])); }
            set { this["IsAutoSize"] = value; }
        }

        /// <summary>
        /// Starts False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsPictureMix
        {
            get { return ((bool)(this["IsPictureMix"])); }
            set { this["IsPictureMix"] = value; }
        }

        /// <summary>
        /// Starts True.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsPartyPositionAuto
        {
            get { return ((bool)(this["IsPartyPositionAuto"])); }
            set { this["IsPartyPositionAuto"] = value; }
        }

        /// <summary>
        /// Starts True.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsReadAbility
        {
            get { return ((bool)(this["IsReadAbility"])); }
            set { this["IsReadAbility"] = value; }
        }

        /// <summary>
        /// Starts True.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsDrawPokemonName
        {
            get { return ((bool)(this["IsDrawPokemonName"])); }
            set { this["IsDrawPokemonName"] = value; }
        }

        /// <summary>
        /// Starts True.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsTopmost
        {
            get { return ((bool)(this["IsTopmost"])); }
            set { this["IsTopmost"] = value; }
        }

        /// <summary>
        /// Starts False; MyPartyWindow cancels its own Closing event, so the window stays alive
        /// while this value changes.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsMyPartyWindowOpen
        {
            get { return ((bool)(this["IsMyPartyWindowOpen"])); }
            set { this["IsMyPartyWindowOpen"] = value; }
        }

        /// <summary>
        /// 表示言語のカルチャ名。"" は既定 (日本語) のリソース
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Language
        {
            // Stored as a culture name string, unlike the numeric LanguageNum.
            get { return ((string)(this["Language"])); }
            set { this["Language"] = value; }
        }

        /// <summary>
        /// Empty by default, which makes FileOperation build its folders relative to the current
        /// directory.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SaveFolderName
        {
            get { return ((string)(this["SaveFolderName"])); }
            set { this["SaveFolderName"] = value; }
        }

        /// <summary>
        /// Empty until OptionWindow stores the file picked in its image dialog.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FileNameBackImageEnemyParty
        {
            get { return ((string)(this["FileNameBackImageEnemyParty"])); }
            set { this["FileNameBackImageEnemyParty"] = value; }
        }

        /// <summary>
        /// Filled the same way by the my-party button in OptionWindow.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FileNameBackImageMyParty
        {
            get { return ((string)(this["FileNameBackImageMyParty"])); }
            set { this["FileNameBackImageMyParty"] = value; }
        }

        /// <summary>
        /// 自動キャプチャの判定に使う画面上の点
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point EnemyColorPosition
        {
            // A System.Drawing.Point parsed from the string 0, 0 by its type converter, so the
            // default is the screen origin.
            get { return ((global::System.Drawing.Point)(this["EnemyColorPosition"])); }
            set { this["EnemyColorPosition"] = value; }
        }

        /// <summary>
        /// Same origin default as EnemyColorPosition.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point MyColorPosition
        {
            get { return ((global::System.Drawing.Point)(this["MyColorPosition"])); }
            set { this["MyColorPosition"] = value; }
        }

        /// <summary>
        /// EnemyColorPosition の色。既定の透明色は画面の色と一致しないので、色を取得するまで自動キャプチャは動かない
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0, 0, 0")]
        public global::System.Drawing.Color EnemyColor
        {
            // The four default numbers are read as alpha, red, green and blue, so alpha 0 gives a
            // fully transparent color.
            get { return ((global::System.Drawing.Color)(this["EnemyColor"])); }
            set { this["EnemyColor"] = value; }
        }

        /// <summary>
        /// Same transparent default as EnemyColor.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0, 0, 0")]
        public global::System.Drawing.Color MyColor
        {
            get { return ((global::System.Drawing.Color)(this["MyColor"])); }
            set { this["MyColor"] = value; }
        }

        /// <summary>
        /// キャンバスに描く線の色
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FF0000FF")]
        public global::System.Windows.Media.Color PenColor
        {
            // A WPF Color rather than the System.Drawing type used by EnemyColor; the default
            // string in #AARRGGBB form is opaque blue.
            get { return ((global::System.Windows.Media.Color)(this["PenColor"])); }
            set { this["PenColor"] = value; }
        }

        /// <summary>
        /// 前回終了時に自分のパーティに置いていた持ち物アイコン
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfItemClass xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public global::System.Collections.Generic.List<global::PokemonPartyCaptureSwSh.ItemClass> ItemClassList
        {
            // The default XML is an empty ArrayOfItemClass, so a first run gets an empty list;
            // XmlSerializer needs ItemClass's parameterless constructor to read saved items back.
            get { return ((global::System.Collections.Generic.List<global::PokemonPartyCaptureSwSh.ItemClass>)(this["ItemClassList"])); }
            set { this["ItemClassList"] = value; }
        }
    }
}
