// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer handler interfaces and PointerEventData.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour { }

	// nothing dispatches pointer events here: the interfaces only mark the game's handlers
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { }
	public interface IPointerUpHandler : IEventSystemHandler { }
	public interface IDragHandler : IEventSystemHandler { }

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position { get; set; }
	}
}
