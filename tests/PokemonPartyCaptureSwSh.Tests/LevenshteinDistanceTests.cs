using PokemonPartyCaptureSwSh;
using Xunit;

/// <summary>
/// The distance as MainWindow's thresholds use it: a word is accepted when the distance is at most
/// half the expected word's length.
/// </summary>
public class LevenshteinDistanceTests
{
    [Theory]
    [InlineData("くりだした", "くりだした", 0)]
    [InlineData("くりだした", "くりだし", 1)]       // one character lost by the reader
    [InlineData("くりだした", "くりだしった", 1)]   // one character added
    [InlineData("くりだした", "くりたした", 1)]     // だ read without its voicing mark
    [InlineData("ピカチュウ", "ピカチユウ", 1)]     // small ュ read as full-size ユ
    [InlineData("相手の", "あいての", 3)]
    [InlineData("kitten", "sitting", 3)]
    public void CountsInsertDeleteAndSubstitute(string expected, string read, int distance)
    {
        Assert.Equal(distance, LevenshteinDistance.Compute(expected, read));
        Assert.Equal(distance, LevenshteinDistance.Compute(read, expected));
    }

    [Fact]
    public void EmptySideCostsTheOtherSidesLength()
    {
        Assert.Equal(5, LevenshteinDistance.Compute("", "たおれた!"));
        Assert.Equal(3, LevenshteinDistance.Compute("相手の", ""));
        Assert.Equal(0, LevenshteinDistance.Compute("", ""));
    }

    [Fact]
    public void HalfLengthThresholdAcceptsOneSlipAndRejectsAnotherWord()
    {
        // CutOutPokemonName accepts くりだした (5 characters) up to distance 2.
        Assert.True(LevenshteinDistance.Compute("くりだレた", "くりだした") <= "くりだした".Length / 2);
        Assert.False(LevenshteinDistance.Compute("たおれた", "くりだした") <= "くりだした".Length / 2);
    }
}
