// Stands in for Unity's UI (UnityEngine.UI, Canvas, CanvasGroup, CanvasRenderer, RectOffset, TextAnchor, RectTransformUtility): plain
// holders of their values; nothing is laid out, drawn or hit-tested.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class CanvasRenderer : Component
    {
        float alpha = 1f;
        public void SetAlpha(float a) => alpha = a;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
        // No fading: the end value is set at once.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public float lineSpacing { get; set; } = 1f;

        // Each character is taken as half the font size wide and each line as the font size high.
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in (text ?? "").Split('\n')) longest = Mathf.Max(longest, line.Length);
                return longest * fontSize * 0.5f;
            }
        }
        public float preferredHeight => (text ?? "").Split('\n').Length * fontSize * lineSpacing;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : UIBehaviour
    {
        Image targetImage;

        public bool interactable { get; set; } = true;
        // The scene would give the Image beside the Selectable; here it is that one, or one added when first asked for.
        public Image image
        {
            get
            {
                if (targetImage == null) targetImage = GetComponent<Image>() ?? gameObject.AddComponent<Image>();
                return targetImage;
            }
            set => targetImage = value;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// No clamping here; Unity keeps a slider's value between minValue and maxValue, 0 to 1 by
        /// default.
        /// </summary>
        public float value { get; set; }
    }

    public class Dropdown : Selectable
    {
        public int value { get; set; }
    }

    public class ScrollRect : UIBehaviour
    {
        RectTransform contentRect, viewportRect;

        // The scene would give these; here they are empty children made when first asked for.
        public RectTransform content { get => contentRect ?? (contentRect = NewChild("Content")); set => contentRect = value; }
        public RectTransform viewport { get => viewportRect ?? (viewportRect = NewChild("Viewport")); set => viewportRect = value; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; } = 1f;
        public void StopMovement() { }

        RectTransform NewChild(string childName)
        {
            GameObject child = new GameObject(childName);
            child.transform.SetParent(transform, false);
            return (RectTransform)child.transform;
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public class ContentSizeFitter : UIBehaviour { }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing here; in Unity it recalculates the layout under the root at once, so sizes
        /// read after it stay as they were.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight { get; set; }
    }

    public class GraphicRaycaster : UIBehaviour { }

    public class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
    }

    public class Outline : Shadow { }
}
