// Stand-in for the game engine's UI (UnityEngine.EventSystems.UIBehaviour, UnityEngine.UI Text, Image
// and Button, the text generator used for layout) and for TextMesh Pro's text classes (TMPro).
// Nothing is drawn; a Text measures its lines from its rect's width and its font size.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        protected virtual void OnRectTransformDimensionsChange() { }
        public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
    }
}

namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public Vector2 generationExtents;
        public int fontSize;
        public float lineSpacing;
    }

    /// <summary>Lays a text out in lines of a fixed glyph width, half the font size, wrapping at spaces.</summary>
    public class TextGenerator
    {
        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            float glyph = settings.fontSize * 0.5f;
            // Unity measures each glyph from the font; here every glyph has the same width. With
            // width 400 and fontSize 40, glyph is 20 and perLine is 20. "Lorem ipsum dolor" needs
            // 17, and adding " sit" would need 21, so "sit" starts a second line.
            int perLine = Math.Max(1, (int)(settings.generationExtents.x / glyph));
            int lines = 0;
            foreach (string paragraph in str.Split('\n'))
            {
                lines++;
                int used = 0;
                foreach (string word in paragraph.Split(' '))
                {
                    int need = used == 0 ? word.Length : used + 1 + word.Length;
                    if (need <= perLine || used == 0) used = need;
                    else { lines++; used = word.Length; }
                    while (used > perLine) { lines++; used -= perLine; }
                }
            }
            return lines * settings.fontSize * settings.lineSpacing;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        readonly TextGenerator generator = new TextGenerator();
        public string text = "";
        public int fontSize = 40;
        public float lineSpacing = 1f;

        public TextGenerator cachedTextGeneratorForLayout => generator;

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings { generationExtents = extents, fontSize = fontSize, lineSpacing = lineSpacing };
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
