namespace PokemonPartyCaptureSwSh.Properties
{
    /// <summary>
    /// 表示文字列のリソース。Culture の言語で読み、該当がなければ既定 (日本語) のリソースを使う。
    /// XAML から x:Static で読むので public。
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("PokemonPartyCaptureSwSh.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// 文字列を読む言語。起動時に設定 Language から決まる。
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string StringAppName => ResourceManager.GetString("StringAppName", resourceCulture);

        public static string StringAppTitle => ResourceManager.GetString("StringAppTitle", resourceCulture);

        public static string StringAppUrl => ResourceManager.GetString("StringAppUrl", resourceCulture);

        public static string StringBattleResult => ResourceManager.GetString("StringBattleResult", resourceCulture);

        public static string StringCancel => ResourceManager.GetString("StringCancel", resourceCulture);

        public static string StringClose => ResourceManager.GetString("StringClose", resourceCulture);

        public static string StringDelete => ResourceManager.GetString("StringDelete", resourceCulture);

        public static string StringEnemyColorPosition => ResourceManager.GetString("StringEnemyColorPosition", resourceCulture);

        public static string StringEnemyColorPositionClick => ResourceManager.GetString("StringEnemyColorPositionClick", resourceCulture);

        public static string StringEnemyDataWindow => ResourceManager.GetString("StringEnemyDataWindow", resourceCulture);

        public static string StringEnemyParty => ResourceManager.GetString("StringEnemyParty", resourceCulture);

        public static string StringEnemyPartyPosition => ResourceManager.GetString("StringEnemyPartyPosition", resourceCulture);

        public static string StringFullAuto => ResourceManager.GetString("StringFullAuto", resourceCulture);

        public static string StringGotColor => ResourceManager.GetString("StringGotColor", resourceCulture);

        public static string StringHelpWindow => ResourceManager.GetString("StringHelpWindow", resourceCulture);

        public static string StringModeCheckCircle => ResourceManager.GetString("StringModeCheckCircle", resourceCulture);

        public static string StringModeCheckCross => ResourceManager.GetString("StringModeCheckCross", resourceCulture);

        public static string StringModeFree => ResourceManager.GetString("StringModeFree", resourceCulture);

        public static string StringModeNone => ResourceManager.GetString("StringModeNone", resourceCulture);

        public static string StringModeNumberCircle => ResourceManager.GetString("StringModeNumberCircle", resourceCulture);

        public static string StringModeNumberCross => ResourceManager.GetString("StringModeNumberCross", resourceCulture);

        public static string StringModeOX => ResourceManager.GetString("StringModeOX", resourceCulture);

        public static string StringMyColorPosition => ResourceManager.GetString("StringMyColorPosition", resourceCulture);

        public static string StringMyColorPositionClick => ResourceManager.GetString("StringMyColorPositionClick", resourceCulture);

        public static string StringMyDataWindow => ResourceManager.GetString("StringMyDataWindow", resourceCulture);

        public static string StringMyParty => ResourceManager.GetString("StringMyParty", resourceCulture);

        public static string StringMyPartyPosition => ResourceManager.GetString("StringMyPartyPosition", resourceCulture);

        public static string StringMyPartyWindow => ResourceManager.GetString("StringMyPartyWindow", resourceCulture);

        public static string StringNoUpdate => ResourceManager.GetString("StringNoUpdate", resourceCulture);

        public static string StringNotRead => ResourceManager.GetString("StringNotRead", resourceCulture);

        public static string StringOption => ResourceManager.GetString("StringOption", resourceCulture);

        public static string StringRead => ResourceManager.GetString("StringRead", resourceCulture);

        public static string StringTopmost => ResourceManager.GetString("StringTopmost", resourceCulture);

        public static string StringUpdateAvailable => ResourceManager.GetString("StringUpdateAvailable", resourceCulture);

        public static string StringUpdateCheck => ResourceManager.GetString("StringUpdateCheck", resourceCulture);
    }
}
