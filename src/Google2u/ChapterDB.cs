/*
 * Gives each story chapter its display title.
 */
using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// Chapter names of the story levels (LevelData.chapter).
    /// </summary>
    public class ChapterDB : Google2uTable<ChapterDB.rowIds>
    {
        /// <summary>
        /// Each id needs its own text below. An id left out would read as its id in words, so
        /// Chapter4 would show as "Chapter 4".
        /// </summary>
        public enum rowIds
        {
            Chapter1, Chapter2, Chapter3, Chapter4
        }

        private static readonly ChapterDB _instance = new ChapterDB ();
        public static ChapterDB Instance { get { return _instance; } }

        private ChapterDB () : base (new Dictionary<rowIds, string> {
            { rowIds.Chapter1, "Crash Landing" },
            { rowIds.Chapter2, "Junkyard Planet" },
            { rowIds.Chapter3, "The Nomner Hive" },
            { rowIds.Chapter4, "Star Pirates" },
        }) { }
    }
}
