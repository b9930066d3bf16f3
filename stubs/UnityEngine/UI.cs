// Stand-in for the Unity engine (UnityEngine.UI Graphic, Image, RawImage, Text, Mask): not Unity's code; nothing is drawn, state is kept.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Material materialField;

        public Color color { get; set; } = Color.white;

        /// <summary>When none was set, a material of this graphic's own ("Default UI Material"), never null.</summary>
        public virtual Material material
        {
            get { return materialField ??= new Material { name = "Default UI Material" }; }
            set { materialField = value; }
        }
    }

    public class Image : Graphic { }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Mask : MonoBehaviour { }
}
