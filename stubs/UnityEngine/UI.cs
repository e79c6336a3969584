// Stand-in for the Unity engine (UnityEngine.UI and CanvasGroup): UI components that hold their values.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		public bool preserveAspect;
		// No layout runs here: the sprite's pixel size is not applied to the RectTransform.
		public void SetNativeSize() { }
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}
}
