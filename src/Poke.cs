namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// ランクバトルのポケモン (MainWindow.pokeList の要素)
    /// </summary>
    public class Poke
    {
    }
}
