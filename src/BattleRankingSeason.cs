namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// ランクバトルのシーズン (MainWindow.battleRankingSeasonList の要素)
    /// </summary>
    public class BattleRankingSeason
    {
    }
}
