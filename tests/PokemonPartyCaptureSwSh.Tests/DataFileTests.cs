/*
 * The tests read the shipped XML and CSV resources, plus the MainWindow.xaml.cs source text,
 * through Repo and check that the files agree with each other. Race rows must line up with name
 * rows and have a picture, a stats row and a well-formed id. Decision item names must be present
 * in the item menus, which need unique names and existing icons. Abilities, natures and effort
 * spreads must refer to each other, and Garchomp's level 50 stats are checked against fixed
 * values.
 */
using System.Text.RegularExpressions;
using System.Xml.Linq;
using PokemonPartyCaptureSwSh;
using Xunit;

/// <summary>
/// The shipped data as the full-auto jobs read it (MainWindow.LoadResources, the item menu,
/// FullAutoWindow's loaders and the data window).
/// </summary>
public class DataFileTests
{
    [Fact]
    public void EveryRaceRowHasItsNameRowPictureAndStats()
    {
        var races = XElement.Load(Repo.File("src/Resources/race.xml")).Elements("row").ToList();
        var names = XElement.Load(Repo.File("src/Resources/pokemon_name.xml")).Elements("row").ToList();
        // A set of every id in pokemon.csv, so each race id can be looked up in it.
        var statIds = Repo.Csv("pokemon.csv").Select(line => line["id"]).ToHashSet();
        Assert.NotEmpty(races);
        // LoadResources pairs the files by position and indexes the name rows by race index.
        Assert.True(names.Count >= races.Count);
        for (int i = 0; i < races.Count; i++)
        {
            string id = races[i].Element("id").Value;
            // The name row at the same position must carry the same id, because the two files are
            // paired by position and not by id.
            Assert.Equal(id, names[i].Element("id").Value);
            Assert.All(new[] { "japanese", "english", "german", "french", "korean", "simplified", "traditional" },
                language => Assert.NotNull(names[i].Element(language)));
            Assert.NotNull(races[i].Element("pokedex_number"));
            // The id is also the assertion message, so a failure names the race whose picture is
            // missing.
            Assert.True(System.IO.File.Exists(Repo.File($"src/Resources/PokemonPictures/Swsh/{id}.png")), id);
            Assert.Contains(id, statIds);
            // GetPokemonSpecies finds forms by 5 digits, a 2-digit index and one of its suffixes.
            Assert.Matches(@"^\d{7}(-(ma|fe|al|gl|hi|pa))?$", id);
        }
    }

    [Fact]
    public void DecisionItemNamesAreInTheJapaneseItemFilesWithIcons()
    {
        string mainWindow = System.IO.File.ReadAllText(Repo.File("src/MainWindow.xaml.cs"));
        // The pattern captures the first string argument of each DecisionItem constructor in the
        // source text, and Distinct drops names that appear more than once.
        var decisionItems = Regex.Matches(mainWindow, "new DecisionItem\\(\"([^\"]+)\"").Select(m => m.Groups[1].Value).Distinct().ToList();
        Assert.NotEmpty(decisionItems);
        foreach (string file in new[] { "Item.xml", "Item.ja.xml", "Item.en.xml" })
        {
            // Only menu elements with a uri attribute count as items. Menus without one are left
            // out of both the name check and the icon check.
            var items = XElement.Load(Repo.File("src/Resources/" + file)).Descendants("menu").Where(menu => menu.Attribute("uri") != null).ToList();
            var itemNames = items.Select(menu => menu.Attribute("name").Value).ToList();
            // A repeated name makes ItemList.Add throw and stops loading the rest.
            Assert.Equal(itemNames.Count, itemNames.Distinct().Count());
            foreach (var item in items)
            {
                string uri = item.Attribute("uri").Value;
                Assert.StartsWith("pack://application:,,,/Resources/Items/", uri);
                // Cutting off the pack scheme leaves a path such as "/Resources/Items/x.png",
                // which becomes "src/Resources/Items/x.png" under the repository root.
                Assert.True(System.IO.File.Exists(Repo.File("src" + uri.Substring("pack://application:,,,".Length))), uri);
            }
            // Item.en.xml only has to pass the uniqueness and icon checks. The decision names must
            // be found in the other two files.
            if (file != "Item.en.xml")
            {
                Assert.All(decisionItems, name => Assert.Contains(name, itemNames));
            }
        }
    }

    [Fact]
    public void AbilitiesHaveColumnsUniqueNamesAndCoverEveryPokemon()
    {
        var abilities = Repo.Csv("abilities.csv");
        // LoadAbilitiesCsv reads these three columns and stops at the first repeated name.
        Assert.All(abilities, line => Assert.NotEmpty(line["id"] + line["text"]));
        var abilityNames = abilities.Select(line => line["name"]).ToList();
        Assert.Equal(abilityNames.Count, abilityNames.Distinct().Count());
        foreach (var pokemon in Repo.Csv("pokemon.csv"))
        {
            // The abilities column holds ability names separated by '/', and each one must match a
            // name row in abilities.csv.
            Assert.All(pokemon["abilities"].Split('/'), ability => Assert.Contains(ability, abilityNames));
        }
    }

    [Fact]
    public void DataWindowStatRowsUseKnownNaturesAndGiveLevel50Values()
    {
        // ToDictionary throws on a repeated name, so building the dictionary also proves that
        // nature names are unique.
        var natures = Repo.Csv("nature.csv").ToDictionary(line => line["name"]);
        Assert.Equal(25, natures.Count);
        // An empty up or down letter is allowed, as in a nature that changes no stat.
        Assert.All(natures.Values, nature => Assert.Matches("^[ABCDS]?$", nature["up"]));
        Assert.All(natures.Values, nature => Assert.Matches("^[ABCDS]?$", nature["down"]));
        var spreads = Repo.Csv("nature_effort_values.csv");
        // DataWindow looks each spread's nature up in nature.csv.
        Assert.All(spreads, spread => Assert.Contains(spread["nature"], natures.Keys));

        var row = Repo.Csv("pokemon.csv").Single(line => line["name"] == "garchomp");
        var garchomp = new Pokemon
        {
            BaseStats = new[] { "hp", "attack", "defense", "sp_attack", "sp_defense", "speed" }.Select(column => int.Parse(row[column])).ToArray()
        };
        var jolly = natures["ようき"];
        // Compared with the neutral case, the jolly spread with these effort values gives
        // sp_attack 90 instead of 100 and speed 169 instead of 122.
        Assert.Equal(new[] { 184, 182, 115, 90, 105, 169 }, garchomp.GetStats(new[] { 4, 252, 0, 0, 0, 252 }, jolly["up"], jolly["down"]));
        var neutral = natures["まじめ"];
        Assert.Equal(new[] { 183, 150, 115, 100, 105, 122 }, garchomp.GetStats(new int[6], neutral["up"], neutral["down"]));
    }
}
