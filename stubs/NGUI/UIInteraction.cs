// Stand-in for NGUI (Tasharen Entertainment's UI toolkit): buttons, toggles, tables, scroll/drag
// helpers and UICamera. Input arrives as NGUI messages (OnClick) sent by the host.
using System.Collections.Generic;
using UnityEngine;

[StandIn]
public abstract class UIWidgetContainer : MonoBehaviour { }

[StandIn]
public class UIButtonColor : UIWidgetContainer { }

[StandIn]
public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool mEnabled = true;

	public bool isEnabled { get { return enabled && mEnabled; } set { mEnabled = value; } }

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

[StandIn]
public class UIToggle : UIWidgetContainer
{
	static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive, mStarted;

	// As NGUI: a toggle of a group cannot be switched off unless optionCanBeNone.
	public bool value
	{
		get { return mIsActive; }
		set { if (group == 0 || value || optionCanBeNone) Set(value); }
	}

	public void Set(bool state)
	{
		if (mIsActive == state) return;
		// As NGUI: before its Start a toggle only takes the state (no group, no onChange).
		if (!mStarted) { mIsActive = state; return; }
		if (group != 0 && state)
		{
			foreach (UIToggle t in list.ToArray())
				if (t != this && t != null && t.group == group) t.Set(false);
		}
		mIsActive = state;
		UIToggle prev = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = prev;
	}

	void Start() { mStarted = true; }
	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
	void OnClick() { if (enabled) value = !value; }
}

[StandIn]
public class UITable : UIWidgetContainer
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow;

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// Active children in a grid of `columns` (0: one row), every cell as big as the largest child.
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		float w = 0f, h = 0f;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			children.Add(child);
			foreach (UIWidget widget in child.GetComponentsInChildren<UIWidget>())
			{
				w = Mathf.Max(w, widget.width);
				h = Mathf.Max(h, widget.height);
			}
		}
		for (int i = 0; i < children.Count; i++)
		{
			int col = columns > 0 ? i % columns : i;
			int row = columns > 0 ? i / columns : 0;
			children[i].localPosition = new Vector3(padding.x + col * (w + padding.x * 2f),
				-(padding.y + row * (h + padding.y * 2f)), children[i].localPosition.z);
		}
	}
}

[StandIn]
public class UIScrollView : MonoBehaviour
{
	public Vector3 currentMomentum = Vector3.zero;

	public void ResetPosition() { currentMomentum = Vector3.zero; }
}

[StandIn]
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

[StandIn]
public class UIDraggableCamera : MonoBehaviour
{
	public Vector2 currentMomentum = Vector2.zero;
	public void Press(bool isPressed) { }

	// NGUI answers false when it has no rootForBounds to keep the camera inside; none is kept here.
	public bool ConstrainToBounds(bool immediate) { return false; }
}

[StandIn]
public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

[StandIn]
public class UICamera : MonoBehaviour
{
	internal static List<UICamera> list = new List<UICamera>();
	// Where the current touch hit the UI; the host sets it before OnPress/OnDrag messages.
	public static Vector3 lastWorldPosition;

	// As NGUI: the first enabled UICamera on an active object.
	public static UICamera eventHandler
	{
		get
		{
			foreach (UICamera cam in list)
				if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy) return cam;
			return null;
		}
	}

	public static Camera mainCamera
	{
		get { UICamera handler = eventHandler; return handler != null ? handler.cachedCamera : null; }
	}

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	void Awake()
	{
		if (GetComponent<Camera>() == null) gameObject.AddComponent<Camera>();
		list.Add(this);
	}

	void OnDestroy() { list.Remove(this); }
}
