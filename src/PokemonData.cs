/*
 * Holds one party slot: identifiers, names, battle state and the template image and thumbs tied to
 * it. The parameterless constructor and Reset give an empty slot with empty strings, an empty name
 * list and Order -1, and the copy constructor duplicates a slot field by field.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls.Primitives;
using SimpleRectLibrary;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// パーティの 1 匹分。テンプレート (PokemonDataList) と、読み取ったパーティの枠 (EnemyPokemons, MyPokemons) に使う。
    /// </summary>
    public class PokemonData
    {
        public string Id { get; set; }

        public string PokedexNumber { get; set; }

        public string Form { get; set; }

        public string Gender { get; set; }

        public string Ability { get; set; }

        /// <summary>
        /// 対戦メッセージで確定した名前
        /// </summary>
        public string Nickname { get; set; }

        public string Item { get; set; }

        /// <summary>
        /// id, 日本語, 英語, ドイツ語, フランス語, 韓国語, 簡体字, 繁体字の順。読み取っていない枠では空。
        /// </summary>
        public List<string> Names { get; set; }

        /// <summary>
        /// 選出順 (0 始まり)。選出されていなければ -1。
        /// </summary>
        public int Order { get; set; }

        public bool IsDown { get; set; }

        /// <summary>
        /// パーティ画像の中での位置
        /// </summary>
        public SimpleRect Rect { get; set; }

        /// <summary>
        /// テンプレート画像
        /// </summary>
        public Stream Stream { get; set; }

        public Thumb ThumbName { get; set; }

        public Thumb ThumbAbility { get; set; }

        public PokemonData()
        {
            // Reset is the single place that defines the empty state, so a new field needs setting
            // there to cover both new and reset slots.
            Reset();
        }

        public PokemonData(PokemonData pokemonData)
        {
            Id = pokemonData.Id;
            PokedexNumber = pokemonData.PokedexNumber;
            Form = pokemonData.Form;
            Gender = pokemonData.Gender;
            Ability = pokemonData.Ability;
            Nickname = pokemonData.Nickname;
            Item = pokemonData.Item;
            // Names gets a new list so adding to the copy leaves the source's list alone; a null
            // Names on the source throws ArgumentNullException here.
            Names = new List<string>(pokemonData.Names);
            Order = pokemonData.Order;
            IsDown = pokemonData.IsDown;
            Rect = pokemonData.Rect;
            // Stream and both thumbs are reference types, so the copy points at the same objects
            // as the source, including the stream's position.
            Stream = pokemonData.Stream;
            ThumbName = pokemonData.ThumbName;
            ThumbAbility = pokemonData.ThumbAbility;
        }

        /// <summary>
        /// 読み取り前の空の枠に戻す
        /// </summary>
        public void Reset()
        {
            Id = "";
            PokedexNumber = "";
            Form = "";
            Gender = "";
            Ability = "";
            Nickname = "";
            Item = "";
            // A new list rather than Clear, so anything still holding the old list keeps its
            // contents.
            Names = new List<string>();
            Order = -1;
            IsDown = false;
            Rect = new SimpleRect(0, 0, 0, 0);
            Stream = null;
            ThumbName = null;
            ThumbAbility = null;
        }
    }
}
