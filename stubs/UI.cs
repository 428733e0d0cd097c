// Stand-in for Unity's UI components (UnityEngine.UI) and TextMesh Pro's world text (TMPro): the
// fields the game's scripts read and write; nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text = "";
    }
}
