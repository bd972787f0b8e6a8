// Stand-in for PathologicalGames' PoolManager: a small working replacement with named pools of named prefabs; not its makers' code.
using System.Collections.Generic;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>The pools by name. The host or a test makes them with Pools.Create(name).</summary>
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict ();

        public static void Reset () { Pools.Clear (); }
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
        /// <summary>A new empty pool under that name, replacing any pool of that name.</summary>
        public SpawnPool Create (string poolName)
        {
            return this[poolName] = new SpawnPool (poolName);
        }
    }
}
