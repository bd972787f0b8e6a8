/*
 * Maps each ability id to the text that explains its effect, returned by GetRow for whatever
 * language index is asked for.
 */
using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// What an ability does (TierData.descript2); {0} is the ability's value.
    /// </summary>
    public class AbilityDescriptionDB : Google2uTable<AbilityDescriptionDB.rowIds>
    {
        public enum rowIds
        {
            NONE, LOOTER, SBAMMUZ_STAR
        }

        private static readonly AbilityDescriptionDB _instance = new AbilityDescriptionDB ();
        public static AbilityDescriptionDB Instance { get { return _instance; } }

        /// <summary>
        /// NONE is given an empty string, so a tier without an ability shows no description instead
        /// of its id in words.
        /// </summary>
        private AbilityDescriptionDB () : base (new Dictionary<rowIds, string> {
            { rowIds.NONE, string.Empty },
            { rowIds.LOOTER, "Coins won in battle +{0}%" },
            { rowIds.SBAMMUZ_STAR, "{0}% chance that a destroyed block drops a second orb" },
        }) { }
    }
}
