// Stand-in for Unity's UI package (not the package): RectTransform, Image, Text, Button and the
// EventSystems handler interface, with what the game's screens set.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Material material;
        public Color color = Color.white;

        /// <summary>Sizes the image's rectangle to its sprite's pixels.</summary>
        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rt) rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Behaviour
    {
        string value;

        public string text
        {
            get => value;
            set => this.value = Engine.ShowText(this, this.value, value);
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
