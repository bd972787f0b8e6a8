using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// Races of heroes and units; Block is the race of empty slots and board blocks.
    /// </summary>
    public class RaceDB : Google2uTable<RaceDB.rowIds>
    {
        public enum rowIds
        {
            Block, Puff
        }

        private static readonly RaceDB _instance = new RaceDB ();
        public static RaceDB Instance { get { return _instance; } }

        private RaceDB () : base (new Dictionary<rowIds, string> ()) { }
    }
}
