/*
 * Holds the effect text for each artifact, with one row for each ArtifactDB id under a matching
 * Info name.
 */
using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// What an artifact does (ArtifactStats.artifactInfo); {0} is its power at the current level.
    /// </summary>
    public class ArtifactInfoDB : Google2uTable<ArtifactInfoDB.rowIds>
    {
        public enum rowIds
        {
            PlasmaLensInfo, AegisCoilInfo, VitalSporeInfo, PodBankInfo
        }

        private static readonly ArtifactInfoDB _instance = new ArtifactInfoDB ();
        public static ArtifactInfoDB Instance { get { return _instance; } }

        /// <summary>
        /// The {0} markers stay in the stored text for a caller to fill in. The % after each marker
        /// shows that the number is a percentage.
        /// </summary>
        private ArtifactInfoDB () : base (new Dictionary<rowIds, string> {
            { rowIds.PlasmaLensInfo, "Plasma damage +{0}%" },
            { rowIds.AegisCoilInfo, "Shield power +{0}%" },
            { rowIds.VitalSporeInfo, "Heal {0}% HP at the start of each wave" },
            { rowIds.PodBankInfo, "Coins won +{0}%" },
        }) { }
    }
}
