using System.Text.RegularExpressions;
using System.Xml.Serialization;
using SimpleRectLibrary;
using Xunit;

/// <summary>
/// Every SimpleRect setting's default must deserialize, or the first start reads a null rectangle
/// (MainWindow's bindings, the capture regions and the data windows all use them).
/// </summary>
public class SettingsDefaultTests
{
    [Fact]
    public void EverySimpleRectDefaultDeserializesWithASize()
    {
        string settings = File.ReadAllText(Repo.File("src/Properties/Settings.cs"));
        var defaults = Regex.Matches(settings, "DefaultSettingValueAttribute\\(\"(<\\?xml[^)]*<SimpleRect .*?</SimpleRect>)\"\\)\\]\\s+public global::SimpleRectLibrary.SimpleRect (\\w+)");
        Assert.Equal(7, defaults.Count);
        var serializer = new XmlSerializer(typeof(SimpleRect));
        foreach (Match match in defaults)
        {
            string xml = Regex.Unescape(match.Groups[1].Value);
            var rect = (SimpleRect)serializer.Deserialize(new StringReader(xml));
            Assert.True(rect.Width > 0 && rect.Height > 0, match.Groups[2].Value);
        }
    }
}
