// Stand-in for Unity's sprite atlas (UnityEngine.U2D.SpriteAtlas): blank sprites named after the request; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public Sprite GetSprite(string name)
        {
            if (!sprites.TryGetValue(name, out var s) || !s) sprites[name] = s = new Sprite { name = name };
            return s;
        }
    }
}
