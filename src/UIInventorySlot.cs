/*
 * Handles one inventory slot's pointer input and display. A press records the pointer position.
 * Dragging a filled slot 50 or more pixels away hides the item image and shows the shared drag
 * icon 80 pixels above the pointer. Coming back within 50 pixels hides the icon again. On release,
 * targetObject is told by SendMessage: DiscardItem if the icon is showing, InventoryHide if a drag
 * began and was pulled back, otherwise OnClickSlot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIInventorySlot : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler
{
	public Image itemImage;
	public Text bulletState;
	public int slotIndex = 0;

	public GameObject draggingIcon;
	public GameObject targetObject;
	public bool isHandler = true;

	public int itemId { get; private set; }
	public bool isEmpty { get; private set; }

	Vector2 downPoint;
	bool isGiveupState = false;
	
	void Awake()
	{
		itemId = 0;
		isEmpty = true;
	}

	public void OnDrag(PointerEventData data)
	{
		if(draggingIcon == null || isHandler == false)
			return;
		
		float deltaMagnitude = (downPoint - data.position).magnitude;
		// The 50-pixel threshold is measured from downPoint, so small jitter during a tap never
		// starts a drag.
		if(draggingIcon.activeSelf == false && deltaMagnitude >= 50 && isEmpty == false)
		{
			itemImage.enabled = false;
			Image dragImage = draggingIcon.GetComponent<Image>();
			dragImage.sprite = itemImage.sprite;
			dragImage.SetNativeSize();
			draggingIcon.SetActive(true);
			if(targetObject != null)
			{
				targetObject.SendMessage("InventoryHideCancel", SendMessageOptions.DontRequireReceiver);
			}
			
			// This flag stays set after the drag is pulled back, so that release is not counted as
			// a click.
			isGiveupState = true;
		}
		else if(draggingIcon.activeSelf == true && deltaMagnitude < 50)
		{
			itemImage.enabled = true;
			draggingIcon.SetActive(false);
		}
		
		if(draggingIcon.activeSelf)
		{
			draggingIcon.GetComponent<RectTransform>().position = data.position + new Vector2(0, 80);
		}
	}

	public void OnPointerDown(PointerEventData data)
	{
		if(isHandler == false)
			return;
		
		downPoint = data.position;
	}

	public void OnPointerUp(PointerEventData data)
	{
		if(targetObject == null || isHandler == false)
			return;
		
		if(!draggingIcon.activeSelf)
		{
			if(isGiveupState == false)
			{
				targetObject.SendMessage("OnClickSlot", this, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				targetObject.SendMessage("InventoryHide", SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			targetObject.SendMessage("DiscardItem", this, SendMessageOptions.DontRequireReceiver);
			draggingIcon.SetActive(false);
		}

		// The flag is cleared on every release, so each press starts fresh.
		isGiveupState = false;
	}
	
	/// <summary>
	/// Only the id and visibility change here; itemImage.sprite is left as it is.
	/// </summary>
	public void SetSlot(int _itemId)
	{
		itemId = _itemId;
		isEmpty = false;
		
		itemImage.enabled = true;
	}
	public void SetSlotBulletState(string state)
	{
		bulletState.enabled = true;
		bulletState.text = state;
	}
	
	public void ItemImageShow()
	{
		itemImage.enabled = true;
	}
	
	/// <summary>
	/// The sprite and the label text stay assigned; they are only hidden.
	/// </summary>
	public void Empty()
	{
		itemId = 0;
		isEmpty = true;
		
		itemImage.enabled = false;
		bulletState.enabled = false;
	}

	/// <summary>
	/// The id, visibility, sprite and text are copied, but isEmpty keeps this slot's own value.
	/// </summary>
	public void CopySlot(UIInventorySlot slot)
	{
		itemId = slot.itemId;
		itemImage.enabled = slot.itemImage.enabled;
		bulletState.enabled = slot.bulletState.enabled;
		
		itemImage.sprite = slot.itemImage.sprite;
		bulletState.text = slot.bulletState.text;
	}
}
