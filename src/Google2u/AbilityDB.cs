using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// Abilities that tech tiers grant (TierData.ability); NONE is a tier without one.
    /// </summary>
    public class AbilityDB : Google2uTable<AbilityDB.rowIds>
    {
        public enum rowIds
        {
            NONE, LOOTER, SBAMMUZ_STAR
        }

        private static readonly AbilityDB _instance = new AbilityDB ();
        public static AbilityDB Instance { get { return _instance; } }

        private AbilityDB () : base (new Dictionary<rowIds, string> {
            { rowIds.NONE, "-" },
            { rowIds.LOOTER, "Looter" },
            { rowIds.SBAMMUZ_STAR, "Sbammuz Star" },
        }) { }
    }
}
