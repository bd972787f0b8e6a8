// Stand-in for Unity's scene components that draw or collide (Animator, SpriteRenderer, Collider2D, Camera, CanvasGroup): they hold state only; not Unity's code.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Animator : Behaviour
    {
        /// <summary>A blank controller by default, as an animated object in a scene has one.</summary>
        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController { name = "Controller" };

        /// <summary>The state last asked for through Play.</summary>
        public string currentState { get; private set; }

        public void Play(string stateName) { currentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
    }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Collider2D : Behaviour { }
    public class PolygonCollider2D : Collider2D { }

    public class Camera : Behaviour
    {
        /// <summary>No projection here: the point is handed back as it is.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position) { return position; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
