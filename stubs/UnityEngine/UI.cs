// Stand-in for the Unity engine: the UI components that the game writes to.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        float current;

        /// <summary>
        /// Kept between 0 and 1.
        /// </summary>
        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, 0, 1);
        }
    }

    public class Image : MonoBehaviour
    {
        public Color color;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}
