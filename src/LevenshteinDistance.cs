/*
 * Computes the edit distance between two strings with a dynamic program that keeps only two rows,
 * so memory grows with the length of t alone.
 */
using System;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// 編集距離 (挿入・削除・置換をそれぞれ 1 と数える)
    /// </summary>
    public static class LevenshteinDistance
    {
        /// <summary>
        /// s を t に変える最小の編集回数。片方が空なら、もう片方の長さ。
        /// </summary>
        public static int Compute(string s, string t)
        {
            // 一行前と今の行だけを持つ動的計画法
            int[] previous = new int[t.Length + 1];
            int[] current = new int[t.Length + 1];
            // Row zero: turning an empty prefix of s into the first j characters of t takes j
            // insertions.
            for (int j = 0; j <= t.Length; j++)
            {
                previous[j] = j;
            }
            for (int i = 1; i <= s.Length; i++)
            {
                current[0] = i;
                for (int j = 1; j <= t.Length; j++)
                {
                    int cost = s[i - 1] == t[j - 1] ? 0 : 1;
                    // Takes the cheapest of deleting from s, inserting into t, or substituting,
                    // which is free on a match; example: kitten to sitting gives 3.
                    current[j] = Math.Min(Math.Min(previous[j] + 1, current[j - 1] + 1), previous[j - 1] + cost);
                }
                int[] swap = previous;
                previous = current;
                current = swap;
            }
            // After the final swap previous holds the last row; if s is empty the loop never runs
            // and the result is t.Length.
            return previous[t.Length];
        }
    }
}
