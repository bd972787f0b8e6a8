using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// Names of the war pod's tech tiers (TierData.name).
    /// </summary>
    public class TechDB : Google2uTable<TechDB.rowIds>
    {
        public enum rowIds
        {
            PlasmaCannon, PlasmaLauncher, PlasmaStorm
        }

        private static readonly TechDB _instance = new TechDB ();
        public static TechDB Instance { get { return _instance; } }

        private TechDB () : base (new Dictionary<rowIds, string> ()) { }
    }
}
