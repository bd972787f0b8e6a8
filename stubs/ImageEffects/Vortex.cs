// Stand-in for Unity Standard Assets' Vortex image effect: holds its centre and draws nothing; not Unity's code.
namespace UnityStandardAssets.ImageEffects
{
    public class Vortex : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Vector2 center = new UnityEngine.Vector2 (0.5f, 0.5f);
    }
}
