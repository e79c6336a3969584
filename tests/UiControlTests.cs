/*
 * Tests overlays and small UI controls: the fade overlay, loading spinner, group fade, inventory
 * slot dragging, drag direction, model rotation, target following, UI root fitting, locale-gated
 * objects, label groups and enemy position icons. Receiver records messages that components send
 * by name, so tests can check which ones came and in what order. Run advances time, Host.Frame
 * steps a single frame, and screen size is set directly before each layout check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// J28 overlays, J29 small UI controls.
public class UiControlTests : TestBase
{
	// what the game object at the other end of a message records
	public class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Message names in arrival order; the methods below are private and reached only by name
		/// through Unity messaging.
		/// </summary>
		public List<string> got = new List<string>();
		void OnCovered() { got.Add("OnCovered"); }
		void OnFaded() { got.Add("OnFaded"); }
		void OnClickSlot(UIInventorySlot s) { got.Add("OnClickSlot"); }
		void DiscardItem(UIInventorySlot s) { got.Add("DiscardItem"); }
		void InventoryHide() { got.Add("InventoryHide"); }
		void InventoryHideCancel() { got.Add("InventoryHideCancel"); }
	}

	public class Zombie : Character
	{
		/// <summary>
		/// Also sets isDead; the enemy icon is expected to be gone one frame after this call.
		/// </summary>
		public override void Dead() { base.Dead(); isDead = true; }
	}

	static Receiver NewReceiver() { return new GameObject("Receiver").AddComponent<Receiver>(); }

	/// <summary>
	/// Orthographic size 360 gives a visible height of 720 units, the same as the 1280x720 screen
	/// used for the enemy icon check.
	/// </summary>
	static GameObject NewUICamera()
	{
		UICamera ui = new GameObject("UICamera").AddComponent<UICamera>();
		ui.cachedCamera.orthographic = true;
		ui.cachedCamera.orthographicSize = 360f;
		return ui.gameObject;
	}

	[Fact]
	public void J28_Overlays_FadeLoadingAndGroupFade()
	{
		NewUICamera();
		Receiver r = NewReceiver();
		// While the fade runs, UICamera.eventHandler is null, so input is blocked. The logo shows
		// without a loading picture, and OnCovered arrives between 0.5 and 2 seconds.
		UIFadeInOut.FadeIn(r.gameObject, "OnCovered");
		Assert.Null(UICamera.eventHandler);
		Assert.True(Find<UIFadeInOut>().logo.activeSelf);
		Assert.DoesNotContain(Find<UIFadeInOut>().loadingTexture, t => t.gameObject.activeSelf);
		Run(0.5f);
		Assert.Empty(r.got);
		Run(1.5f);
		Assert.Equal(new[] { "OnCovered" }, r.got);
		// FadeOut gives input back at once, and the overlay removes itself within 2 seconds.
		UIFadeInOut.FadeOut();
		Assert.NotNull(UICamera.eventHandler);
		Run(2f);
		Assert.Null(Find<UIFadeInOut>());

		// A second Show adds no second instance; Hide removes it on the next frame and gives input
		// back.
		UILoading.Show();
		UILoading.Show();
		Assert.Single(UnityEngine.Object.FindObjectsOfType<UILoading>());
		Assert.Null(UICamera.eventHandler);
		UILoading.Hide();
		Host.Frame();
		Assert.Null(Find<UILoading>());
		Assert.NotNull(UICamera.eventHandler);

		GameObject g = new GameObject("Group");
		// The group is built inactive so alpha and children are set before it starts, and on
		// activation it switches the child off.
		g.SetActive(false);
		UIGropupController group = g.AddComponent<UIGropupController>();
		CanvasGroup canvas = g.GetComponent<CanvasGroup>();
		canvas.alpha = 0f;
		GameObject child = new GameObject("Child");
		child.transform.SetParent(g.transform, false);
		Receiver faded = NewReceiver();
		group.target = faded.gameObject;
		group.function = "OnFaded";
		group.fadeInTime = group.fadeOutTime = 0.5f;
		g.SetActive(true);
		Assert.False(child.activeSelf);
		// With timeScale at 0, each fade still completes within 0.7 seconds and sends OnFaded
		// once, so the group runs on unscaled time.
		Time.timeScale = 0f;
		group.FadeIn();
		Run(0.7f);
		Assert.Equal(1f, canvas.alpha);
		Assert.True(child.activeSelf);
		Assert.Single(faded.got);
		group.FadeOut();
		Run(0.7f);
		Assert.Equal(0f, canvas.alpha);
		Assert.False(child.activeSelf);
		Assert.Equal(new[] { "OnFaded", "OnFaded" }, faded.got);

		// from the start: the logo's overlay comes down in the lobby; Start covers the load with a loading picture
		Time.timeScale = 1f;
		// After boot the logo overlay is gone. Tapping Start shows one loading picture instead of
		// the logo, reaches scene 4 within 2 seconds and then removes the overlay.
		Host.LoadScene(0);
		BootToLobby();
		Assert.Null(Find<UIFadeInOut>());
		Assert.NotNull(UICamera.eventHandler);
		Tap("Menu/Start");
		UIFadeInOut fade = Find<UIFadeInOut>();
		Assert.False(fade.logo.activeSelf);
		Assert.Single(fade.loadingTexture, t => t.gameObject.activeSelf);
		Run(2f);
		Assert.Equal(4, SceneIndex);
		Assert.Null(Find<UIFadeInOut>());
	}

	[Fact]
	public void Overlay_InGameShowsOneLoadingPictureAndDefersFadeOut()
	{
		// With these arguments, one loading picture shows. A FadeOut 0.2 seconds in still leaves
		// the overlay up 0.6 seconds later, and it goes only within a further 3 seconds.
		UIFadeInOut.FadeIn(null, string.Empty, 0.5f, 0.5f, true, true);
		UIFadeInOut fade = Find<UIFadeInOut>();
		Assert.False(fade.logo.activeSelf);
		Assert.Single(fade.loadingTexture, t => t.gameObject.activeSelf);
		Run(0.2f);
		UIFadeInOut.FadeOut();
		Run(0.6f);
		Assert.NotNull(Find<UIFadeInOut>());
		Run(3f);
		Assert.Null(Find<UIFadeInOut>());
	}

	[Fact]
	public void Loading_HidesItselfAfterWaitingTime()
	{
		NewUICamera();
		UILoading.Show();
		Transform spinner = Find<UILoading>().target.transform;
		// The spinner turns while it waits and is still present 0.1 seconds before
		// Common.LoadingWaitingTime. It is gone 0.2 seconds after that time, with input restored.
		Run(Common.LoadingWaitingTime - 0.1f);
		Assert.NotNull(Find<UILoading>());
		Assert.NotEqual(Quaternion.identity, spinner.rotation);
		Run(0.3f);
		Assert.Null(Find<UILoading>());
		Assert.NotNull(UICamera.eventHandler);
	}

	static PointerEventData At(float x, float y) { return new PointerEventData(null) { position = new Vector2(x, y) }; }

	static UIInventorySlot NewSlot(Receiver r)
	{
		UIInventorySlot slot = new GameObject("Slot").AddComponent<UIInventorySlot>();
		slot.targetObject = r.gameObject;
		Host.FillBlankReferences(slot);
		// The dragging icon gets a RectTransform and an Image and starts hidden, as the drag
		// checks expect.
		slot.draggingIcon.AddComponent<RectTransform>();
		slot.draggingIcon.AddComponent<Image>();
		slot.draggingIcon.SetActive(false);
		return slot;
	}

	/// <summary>
	/// One-element anchor array, one per side of UIRootLobbyController.
	/// </summary>
	static UIAnchor[] Anchor() { return new[] { new GameObject("Anchor").AddComponent<UIAnchor>() }; }

	// the game camera at z -10 looking at an enemy 100 units to the right (off screen), an icon on it
	static UIEnemyPositionIcon NewEnemyIcon(out Zombie zombie)
	{
		NewUICamera();
		GameObject eye = new GameObject("PlayerCamera");
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		zombie = new GameObject("Zombie").AddComponent<Zombie>();
		zombie.transform.position = new Vector3(100, 0, 0);
		GameObject go = new GameObject("Icon");
		go.AddComponent<UISprite>();
		UIEnemyPositionIcon icon = go.AddComponent<UIEnemyPositionIcon>();
		icon.SetTarget(zombie, "enemy");
		return icon;
	}

	[Fact]
	public void J29_SmallUiControls()
	{
		Receiver r = NewReceiver();
		UIInventorySlot slot = NewSlot(r);
		// SetSlot(7) fills the slot. Dragging 60 px up shows the icon at (100,240,0) and hides the
		// item image, and releasing there sends InventoryHideCancel then DiscardItem.
		slot.SetSlot(7);
		slot.OnPointerDown(At(100, 100));
		slot.OnDrag(At(100, 160));
		Assert.True(slot.draggingIcon.activeSelf);
		Assert.False(slot.itemImage.enabled);
		Assert.Equal(new Vector3(100, 240, 0), slot.draggingIcon.transform.position);
		slot.OnPointerUp(At(100, 160));
		Assert.False(slot.draggingIcon.activeSelf);
		Assert.Equal(new[] { "InventoryHideCancel", "DiscardItem" }, r.got);

		List<Vector2> dirs = new List<Vector2>();
		GameObject drag = new GameObject("Drag");
		drag.AddComponent<UIDragDirection>().onDragDirection = d => dirs.Add(d);
		// Of four drags, only (1,20) reports up and (-2,-15) reports down; (5,30) and (0,5) add
		// nothing.
		foreach (Vector2 delta in new[] { new Vector2(1, 20), new Vector2(-2, -15), new Vector2(5, 30), new Vector2(0, 5) })
			drag.SendMessage("OnDrag", delta);
		Assert.Equal(new[] { Vector2.up, Vector2.down }, dirs);

		UIObjectRotate rotate = new GameObject("Rotate").AddComponent<UIObjectRotate>();
		rotate.m_TargetTransform = new GameObject("Model").transform;
		// A drag of (2,7) leaves the model at yaw 300, compared to 3 decimals.
		rotate.SendMessage("OnDrag", new Vector2(2, 7));
		Assert.Equal(300f, rotate.m_TargetTransform.eulerAngles.y, 3);

		UITargetPosition follow = new GameObject("Follow").AddComponent<UITargetPosition>();
		follow.target = new GameObject("Target").transform;
		follow.target.position = new Vector3(1, 0, 0);
		// The follower keeps its first offset of (0,2,3) from the target, so when the target moves
		// to (5,0,5) it lands at (5,2,8).
		follow.transform.position = new Vector3(1, 2, 3);
		Host.Frame();
		follow.target.position = new Vector3(5, 0, 5);
		Host.Frame();
		Assert.Equal(new Vector3(5, 2, 8), follow.transform.position);

		// A 2560x1080 screen switches fitWidth to fitHeight, while 1920x1080 keeps fitWidth, as
		// the next test shows.
		Screen.width = 2560;
		Screen.height = 1080;
		UIRootLobbyController lobbyRoot = new GameObject("UI Root").AddComponent<UIRootLobbyController>();
		lobbyRoot.uiRoot = new[] { lobbyRoot.gameObject.AddComponent<UIRoot>() };
		lobbyRoot.uiRoot[0].fitWidth = true;
		lobbyRoot.uiRoot[0].fitHeight = false;
		Host.Frame();
		Assert.True(lobbyRoot.uiRoot[0].fitHeight && !lobbyRoot.uiRoot[0].fitWidth);

		// A UIGameLevel stays active under a Korean locale and switches itself off under a
		// Japanese one.
		Environment.SetEnvironmentVariable("LC_ALL", "ko_KR.UTF-8");
		GameObject korean = new GameObject("Level");
		korean.AddComponent<UIGameLevel>();
		Environment.SetEnvironmentVariable("LC_ALL", "ja_JP.UTF-8");
		GameObject other = new GameObject("Level");
		other.AddComponent<UIGameLevel>();
		Assert.True(korean.activeSelf);
		Assert.False(other.activeSelf);

		GameObject labels = new GameObject("Labels");
		UILabel first = new GameObject("First").AddComponent<UILabel>(), second = new GameObject("Second").AddComponent<UILabel>();
		first.transform.SetParent(labels.transform, false);
		second.transform.SetParent(labels.transform, false);
		UILabelGroupControl group = labels.AddComponent<UILabelGroupControl>();
		// "short" (5 characters) keeps ResizeFreely, while "a longer text" (13 characters, over
		// mMaxLine 8) switches to ShrinkContent; both child labels get the text.
		group.mMaxLine = 8;
		group.text = "short";
		Assert.Equal(UILabel.Overflow.ResizeFreely, first.overflowMethod);
		group.text = "a longer text";
		Assert.Equal("a longer text", second.text);
		Assert.Equal(UILabel.Overflow.ShrinkContent, first.overflowMethod);

		Screen.width = 1280;
		Screen.height = 720;
		Zombie zombie;
		// At 1280x720, with the enemy 100 units right and off screen, the icon is shown at local
		// (610,0,0); once the zombie dies, the icon destroys itself the next frame.
		UIEnemyPositionIcon icon = NewEnemyIcon(out zombie);
		icon.isShow = true;
		Host.Frame();
		Assert.True(icon.GetComponent<UISprite>().enabled);
		Assert.Equal(new Vector3(610, 0, 0), icon.transform.localPosition);
		zombie.Dead();
		Host.Frame();
		Assert.Null(Find<UIEnemyPositionIcon>());
	}

	[Fact]
	public void InventorySlot_EmptyDoesNotDragTapClicksDropBackHides()
	{
		Receiver r = NewReceiver();
		UIInventorySlot slot = NewSlot(r);
		slot.OnPointerDown(At(100, 100));
		slot.OnDrag(At(100, 200));
		Assert.False(slot.draggingIcon.activeSelf);
		slot.SetSlot(7);
		slot.OnPointerDown(At(100, 100));
		slot.OnPointerUp(At(100, 100));
		slot.OnPointerDown(At(100, 100));
		slot.OnDrag(At(100, 160));
		slot.OnDrag(At(100, 120));
		Assert.False(slot.draggingIcon.activeSelf);
		Assert.True(slot.itemImage.enabled);
		slot.OnPointerUp(At(100, 120));
		Assert.Equal(new[] { "OnClickSlot", "InventoryHideCancel", "InventoryHide" }, r.got);
	}

	[Fact]
	public void UIRoot_SixteenByNineKeepsFitWidthNotchGetsOffsets()
	{
		Screen.width = 1920;
		Screen.height = 1080;
		UIRootLobbyController plain = new GameObject("UI Root").AddComponent<UIRootLobbyController>();
		plain.uiRoot = new[] { plain.gameObject.AddComponent<UIRoot>() };
		plain.uiRoot[0].fitWidth = true;
		plain.uiRoot[0].fitHeight = false;
		Host.Frame();
		Assert.True(plain.uiRoot[0].fitWidth && !plain.uiRoot[0].fitHeight);

		// On a notch device the root fits height and anchors are offset 100 px inward on left and
		// right and 40 px up at the bottom.
		PlatformToolsManager.Instance.isiPhoneXDevice = true;
		UIRootLobbyController notch = new GameObject("UI Root").AddComponent<UIRootLobbyController>();
		notch.uiRoot = new[] { notch.gameObject.AddComponent<UIRoot>() };
		notch.topLeft = Anchor(); notch.topRight = Anchor(); notch.left = Anchor(); notch.Right = Anchor();
		notch.bottom = Anchor(); notch.bottomLeft = Anchor(); notch.bottomRight = Anchor();
		Host.Frame();
		Assert.True(notch.uiRoot[0].fitHeight);
		Assert.Equal(new Vector2(100, 0), notch.topLeft[0].pixelOffset);
		Assert.Equal(new Vector2(-100, 0), notch.Right[0].pixelOffset);
		Assert.Equal(new Vector2(0, 40), notch.bottom[0].pixelOffset);
		Assert.Equal(new Vector2(-100, 0), notch.bottomRight[0].pixelOffset);
	}

	[Fact]
	public void EnemyIcon_HiddenWhileTargetInViewOrNotShown()
	{
		Zombie zombie;
		UIEnemyPositionIcon icon = NewEnemyIcon(out zombie);
		UISprite sprite = icon.GetComponent<UISprite>();
		// While isShow is false the sprite stays off; with the enemy at (1,1,0) inside the view,
		// isEnemyVeiwRect is set and the sprite stays off too.
		Host.Frame();
		Assert.False(sprite.enabled);
		icon.isShow = true;
		zombie.transform.position = new Vector3(1, 1, 0);
		Host.Frame();
		Assert.True(icon.isEnemyVeiwRect);
		Assert.False(sprite.enabled);
	}
}
