using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// The hero roster: each id but Null is a hero's name, its card sprite name and the key of its
    /// saved data (parsed back with Enum.Parse). Saved by integer, so append new heroes at the end.
    /// GameSettings sorts the heroes into card pools by rarity.
    /// </summary>
    public class CharacterNameDB : Google2uTable<CharacterNameDB.rowIds>
    {
        public enum rowIds
        {
            Null, Buddy, Chloe, Sparky, Cluck, Hurg, Scorch, Boaris, Bubbles, Ziggee, Vicky, Sbammuz
        }

        private static readonly CharacterNameDB _instance = new CharacterNameDB ();
        public static CharacterNameDB Instance { get { return _instance; } }

        private CharacterNameDB () : base (new Dictionary<rowIds, string> { { rowIds.Null, "-" } }) { }
    }
}
