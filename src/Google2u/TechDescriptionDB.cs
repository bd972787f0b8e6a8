/*
 * A singleton table of tech tier descriptions keyed by rowIds, filled once in the private
 * constructor and read through Instance.
 */
using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// What a tech tier does (TierData.descript1); {0} is its power.
    /// </summary>
    public class TechDescriptionDB : Google2uTable<TechDescriptionDB.rowIds>
    {
        public enum rowIds
        {
            PlasmaInfo
        }

        private static readonly TechDescriptionDB _instance = new TechDescriptionDB ();
        public static TechDescriptionDB Instance { get { return _instance; } }

        /// <summary>
        /// Formatting PlasmaInfo with 12 yields "Each plasma orb deals 12 damage."
        /// </summary>
        private TechDescriptionDB () : base (new Dictionary<rowIds, string> {
            { rowIds.PlasmaInfo, "Each plasma orb deals {0} damage." },
        }) { }
    }
}
