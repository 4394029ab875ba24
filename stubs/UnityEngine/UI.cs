// Stand-in for the engine's UI (UnityEngine.UI) and its event interfaces
// (UnityEngine.EventSystems): the controls keep their state; nothing is drawn. A tap or a drag is
// the host calling the handler that the scene wired to it.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public void SetAllDirty() { }
		public void SetMaterialDirty() { }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		public bool isOn;
		public ToggleGroup group;
	}

	public class ToggleGroup : MonoBehaviour { }

	public class Slider : Selectable
	{
		public float value;
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 pressPosition;
		public Vector2 delta;
		public int pointerId;
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}
}
