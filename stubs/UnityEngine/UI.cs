// Stand-in for the game engine (Unity): UI components. Draws nothing; keeps the values the scripts set and read.
using UnityEngine.Events;

namespace UnityEngine {

	public sealed class Canvas : Behaviour { }

	public interface ICanvasRaycastFilter {
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}

namespace UnityEngine.EventSystems {

	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI {
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour {
		public Color color { get; set; } = Color.white;

		public RectTransform rectTransform => transform as RectTransform;

		/// <summary>Nothing is drawn, so there is nothing to fade (color is left alone, as in the engine, where the
		/// fade tints the canvas renderer).</summary>
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }
	}

	public class Text : Graphic {
		public string text { get; set; } = "";
	}

	public class Image : Graphic {
		public Sprite sprite { get; set; }
	}

	public class RawImage : Graphic {
		public Texture texture { get; set; }

		/// <summary>Sizes the RectTransform to the texture's pixels.</summary>
		public void SetNativeSize() {
			RectTransform rt = rectTransform;
			if (texture != null && rt != null) rt.sizeDelta = new Vector2(texture.width, texture.height);
		}
	}

	public class Selectable : UIBehaviour {
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Scrollbar : Selectable {
		float sizeValue;

		/// <summary>Kept in 0..1, as the engine does.</summary>
		public float size { get => sizeValue; set => sizeValue = Mathf.Clamp01(value); }
	}

	public class Slider : Selectable {
		public float value { get; set; }
	}

	/// <summary>Each frame's layout pass calls CalculateLayoutInputHorizontal; children are not moved.</summary>
	public abstract class LayoutGroup : UIBehaviour {
		public virtual void CalculateLayoutInputHorizontal() { }
	}

	public class HorizontalLayoutGroup : LayoutGroup { }

	public class VerticalLayoutGroup : LayoutGroup { }

	public class GridLayoutGroup : LayoutGroup { }
}
