// Stand-in for Unity's canvas and UI art types in namespace UnityEngine: Canvas, CanvasRenderer,
// Sprite, Texture, Texture2D, RectOffset (the engine is not part of this project). Nothing is drawn:
// they keep what is set on them, for the UI components and the game's code to read back.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100f;
        public int sortingOrder;
        public bool overrideSorting;
    }

    /// <summary>What a UI graphic is drawn with; here, the alpha it is faded to.</summary>
    public sealed class CanvasRenderer : Component
    {
        float alpha = 1f;

        public void SetAlpha(float alpha) { this.alpha = alpha; }
        public float GetAlpha() { return alpha; }
    }

    public class Texture : Object
    {
        protected Texture() { }

        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        // A blank placeholder of a texture the project does not hold has no pixels.
        Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>A sprite of the given part of a texture (its pivot is not kept: nothing is drawn here).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    /// <summary>Offsets on the four sides of a rectangle (a layout group's padding).</summary>
    public sealed class RectOffset
    {
        public int left, right, top, bottom;

        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }
}
