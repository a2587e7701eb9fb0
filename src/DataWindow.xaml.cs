/*
 * Shows one Pokemon's species data in a window and keeps a list of every Pokemon shown during the
 * current battle. LoadNatureCsv and LoadNatureAndEffortValuesCsv fill the two tables that
 * ShowPokemon reads, so both must run before the first display. SetDataWindow and AddPokemon look
 * the ID up through FullAutoWindow and pass the result to ShowPokemon, which sets the pokemon
 * field. AddPokemon then records that instance in history, which the history buttons are bound to,
 * and ClearDataWindow empties both the display and history.
 */
using Csv;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// DataWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class DataWindow : Window
    {
        /// <summary>
        /// 表示中のポケモン (空のときは null)
        /// </summary>
        public Pokemon pokemon;

        /// <summary>
        /// この対戦で出てきたポケモン
        /// </summary>
        private ObservableCollection<Pokemon> history = new ObservableCollection<Pokemon>();

        /// <summary>
        /// 性格名から上がる能力と下がる能力を引けるハッシュ
        /// </summary>
        private Dictionary<string, (string Up, string Down)> natures = new Dictionary<string, (string Up, string Down)>();

        /// <summary>
        /// 実数値を表示する性格と努力値の組
        /// </summary>
        private List<(string Label, string Nature, int[] EffortValues)> natureAndEffortValues = new List<(string Label, string Nature, int[] EffortValues)>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataWindow()
        {
            InitializeComponent();
            // Binding once to the same collection lets later Add and Clear calls update the
            // history buttons through ObservableCollection change notifications.
            this.itemsControlHistory.ItemsSource = this.history;
        }

        /// <summary>
        /// IDのポケモンを表示する
        /// </summary>
        /// <param name="id"></param>
        /// <returns>表示したとき true</returns>
        public bool SetDataWindow(string id)
        {
            // A null result means the ID is unknown; the window then keeps whatever it showed
            // before and the caller gets false.
            Pokemon p = FullAutoWindow.GetPokemon(id);
            if (p == null)
            {
                return false;
            }
            ShowPokemon(p);
            return true;
        }

        /// <summary>
        /// IDのポケモンを表示し、この対戦で出てきたポケモンに加える
        /// </summary>
        /// <param name="id"></param>
        /// <returns>表示したとき true</returns>
        public bool AddPokemon(string id)
        {
            if (!SetDataWindow(id))
            {
                return false;
            }
            // Contains uses Pokemon's equality, which the shown class does not override, so only
            // the very same instance counts as a duplicate; a repeated ID leaves history unchanged
            // only when GetPokemon hands back that same object.
            if (!this.history.Contains(this.pokemon))
            {
                this.history.Add(this.pokemon);
            }
            return true;
        }

        /// <summary>
        /// 表示と出てきたポケモンを消す
        /// </summary>
        public void ClearDataWindow()
        {
            // Resets only what ShowPokemon and AddPokemon set; the tables loaded from CSV stay, so
            // no reload is needed before the next display.
            this.pokemon = null;
            this.history.Clear();
            this.textBlockName.Text = "";
            this.textBlockTypes.Text = "";
            this.textBlockBaseStats.Text = "";
            this.itemsControlForms.ItemsSource = null;
            this.itemsControlAbilities.ItemsSource = null;
            this.listBoxStats.ItemsSource = null;
        }

        /// <summary>
        /// 性格データを読み込む
        /// </summary>
        public void LoadNatureCsv()
        {
            // GetResourceStream reads the CSV compiled into the assembly; a repeated nature name
            // overwrites the earlier row, so calling this twice yields the same table.
            var info = Application.GetResourceStream(new Uri("pack://application:,,,/Resources/nature.csv", UriKind.Absolute));
            foreach (var line in CsvReader.ReadFromStream(info.Stream))
            {
                this.natures[line["name"]] = (line["up"], line["down"]);
            }
        }

        /// <summary>
        /// 実数値を表示する性格と努力値の組を読み込む
        /// </summary>
        public void LoadNatureAndEffortValuesCsv()
        {
            // Unlike LoadNatureCsv, rows are appended, so calling this twice lists every label
            // twice.
            var info = Application.GetResourceStream(new Uri("pack://application:,,,/Resources/nature_effort_values.csv", UriKind.Absolute));
            foreach (var line in CsvReader.ReadFromStream(info.Stream))
            {
                // Effort values are in H A B C D S order to match Pokemon.GetStats; int.Parse
                // throws FormatException on a blank or non-numeric cell.
                int[] evs = { int.Parse(line["hp"]), int.Parse(line["attack"]), int.Parse(line["defense"]), int.Parse(line["sp_attack"]), int.Parse(line["sp_defense"]), int.Parse(line["speed"]) };
                this.natureAndEffortValues.Add((line["label"], line["nature"], evs));
            }
        }

        /// <summary>
        /// ポケモンの名前、タイプ、種族値、フォルム、特性、実数値を表示する
        /// </summary>
        private void ShowPokemon(Pokemon p)
        {
            this.pokemon = p;
            int[] b = p.BaseStats;
            this.textBlockName.Text = p.Name;
            this.textBlockTypes.Text = p.Types;
            // BaseStats needs at least six entries; example: base stats 80, 100, 70, 60, 70, 110
            // show as H80 A100 B70 C60 D70 S110.
            this.textBlockBaseStats.Text = $"H{b[0]} A{b[1]} B{b[2]} C{b[3]} D{b[4]} S{b[5]}";
            // GetPokemonSpecies must return a non-null list, since its Count is read directly.
            List<Pokemon> species = FullAutoWindow.GetPokemonSpecies(p.Id);
            // A single form needs no switch buttons.
            this.itemsControlForms.ItemsSource = species.Count > 1 ? species : null;
            this.itemsControlAbilities.ItemsSource = p.Abilities.Select(name =>
            {
                // Unknown abilities show only their name; known ones add the description after a
                // full-width colon.
                Ability a = FullAutoWindow.GetAbility(name);
                return a == null ? name : name + "：" + a.Text;
            }).ToList();
            this.listBoxStats.ItemsSource = this.natureAndEffortValues.Select(row =>
            {
                // Throws KeyNotFoundException if a row names a nature missing from nature.csv; a
                // neutral nature needs a row with empty up and down so GetStats applies no change.
                var nature = this.natures[row.Nature];
                // Example: base Attack 100 with 252 EVs and an Attack-raising nature gives (200 +
                // 31 + 63) * 50 / 100 + 5 = 152, then 152 * 11 / 10 = 167.
                int[] s = p.GetStats(row.EffortValues, nature.Up, nature.Down);
                return $"{row.Label}  H{s[0]} A{s[1]} B{s[2]} C{s[3]} D{s[4]} S{s[5]}";
            }).ToList();
        }

        /// <summary>
        /// Switching via a history or form button only changes the display; history is left as it
        /// is.
        /// </summary>
        private void ButtonPokemon_Click(object sender, RoutedEventArgs e)
        {
            // Each history or form button's DataContext is its Pokemon.
            ShowPokemon((Pokemon)((FrameworkElement)sender).DataContext);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // FullAutoWindow keeps this instance for its lifetime, so closing only hides it.
            e.Cancel = true;
            Hide();
        }
    }
}
