/*
 * Names the artifacts; every name is derived from its id.
 */
using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// Artifact names (ArtifactStats.artifactName).
    /// </summary>
    public class ArtifactDB : Google2uTable<ArtifactDB.rowIds>
    {
        public enum rowIds
        {
            PlasmaLens, AegisCoil, VitalSpore, PodBank
        }

        private static readonly ArtifactDB _instance = new ArtifactDB ();
        public static ArtifactDB Instance { get { return _instance; } }

        /// <summary>
        /// The dictionary is empty, so the base constructor spells each id in words: PlasmaLens
        /// reads "Plasma Lens" and PodBank reads "Pod Bank".
        /// </summary>
        private ArtifactDB () : base (new Dictionary<rowIds, string> ()) { }
    }
}
