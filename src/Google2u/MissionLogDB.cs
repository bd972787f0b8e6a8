using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// Lines of a mission's log (MissionLogSets.logs); the log value is shown beside the line.
    /// </summary>
    public class MissionLogDB : Google2uTable<MissionLogDB.rowIds>
    {
        public enum rowIds
        {
            Departed, FoundLoot, Ambushed, Returned
        }

        private static readonly MissionLogDB _instance = new MissionLogDB ();
        public static MissionLogDB Instance { get { return _instance; } }

        private MissionLogDB () : base (new Dictionary<rowIds, string> {
            { rowIds.Departed, "The team set off." },
            { rowIds.FoundLoot, "Found some loot." },
            { rowIds.Ambushed, "Ambushed by space pirates!" },
            { rowIds.Returned, "The team returned safely." },
        }) { }
    }
}
