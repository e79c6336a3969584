// The lobby scene (build indexes 2 and 3) as the scene file wires it: LobbyMain with its menu, the option screen,
// language popup, cash shop, item shop, reward box, random machine, popups and quit panel; the lobby's preview
// (PlayerMgr); and the shop models the lobby loads by name under ResourceMgr's paths.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterLobby()
	{
		Host.RegisterScene(2, "Lobby", BuildLobby);
		Host.RegisterScene(3, "Lobby_X_MAS", BuildLobby);
		// the character, weapon and pet prefabs the preview and the cards show are the in-game ones (IngameScene.cs)
		for (int i = 1; i <= 7; i++) ModelPrefab("Prefabs/ShopItem/", "Item_00" + i);
		ModelPrefab("Prefabs/ShopSkill/", "Skill_01");
		ModelPrefab("Prefabs/ShopSkill/", "Skill_02");
	}

	static void BuildLobby()
	{
		GameObject root = Go("UI Root", null, typeof(Camera), typeof(UICamera));
		// the root's fit for wide screens and notches (no anchors are built)
		UIRootLobbyController fit = root.AddComponent<UIRootLobbyController>();
		fit.uiRoot = new[] { root.AddComponent<UIRoot>() };
		fit.topLeft = fit.topRight = fit.left = fit.Right = fit.bottom = fit.bottomLeft = fit.bottomRight = new UIAnchor[0];
		Go("PlayerMgr", null).AddComponent<PlayerMgr>();

		LobbyMain main = Go("LobbyMain", root).AddComponent<LobbyMain>();
		main.goMenu = Go("Menu", root);
		main.btIndemnification = Button(main.goMenu, main, "ClickIndemnification", "RewardBox");
		Button(main.goMenu, main, "ClickStart", "Start");
		Button(main.goMenu, main, "ClickLoadGame", "LoadGame");
		GameObject goods = Go("Goods", root);
		main.lbGold = Go("Gold", goods).AddComponent<UILabel>();
		main.lbCrystal = Go("Crystal", goods).AddComponent<UILabel>();
		Button(goods, main, "ClickCashGold", "CashGold");
		Button(goods, main, "ClickCashCrystal", "CashCrystal");
		main.goContinue = Go("Continue", root);
		Button(main.goContinue, main, "ClickContinue", "Continue");
		Button(main.goContinue, main, "ClickContinueCancel", "Cancel");

		LobbyOption option = Go("Option", root).AddComponent<LobbyOption>();
		GameObject opt = option.gameObject;
		option.lobbyMain = main;
		option.gdprController = NewGDPRController(root);
		option.gdprCheckButton = Button(opt, option, "OnClickGDPRButton", "GDPR").gameObject;
		option.btShadowSetting = Button(opt, option, "ClickShadowEffect", "Shadow").GetComponent<UISprite>();
		option.btSoundEffect = Button(opt, option, "ClickEffectSound", "EffectSound").GetComponent<UISprite>();
		option.btSoundBackground = Button(opt, option, "ClickEffectBackground", "Music").GetComponent<UISprite>();
		foreach (string[] b in new[] { new[] { "Language", "ClickLanguage" }, new[] { "Restoration", "ClickRestoration" },
			new[] { "Facebook", "ClickFacebookLink" }, new[] { "SignInOut", "ClickSignInOut" }, new[] { "CloudSave", "ClickCloudSave" },
			new[] { "CloudLoad", "ClickCloudLoad" }, new[] { "Help", "OnZenDeskURLOpen" } })
			Button(opt, option, b[1], b[0]);
		option.backgroundSound = Go("BGM", root).AddComponent<AudioSource>();
		option.backgroundSound.clip = new AudioClip { name = "Lobby", length = 60f };
		option.backgroundSound.loop = true;
		option.goCouponButton = Go("Coupon", opt);
		Go("Label", option.goCouponButton, typeof(UILabel));
		option.goCouponButton.SetActive(false);
		Host.FillBlankReferences(option);

		LanguagePopup language = Go("LanguagePopup", root).AddComponent<LanguagePopup>();
		option.languagePopup = language;
		language.title = LabelGroup("Title", language.gameObject);
		language.tfList = Go("List", language.gameObject, typeof(UITable)).transform;
		language.languageButton = Prefab(null, "LanguageButton", typeof(UIToggle), typeof(UIButton));
		LanguageButton lb = language.languageButton.AddComponent<LanguageButton>();
		lb.toggle = lb.GetComponent<UIToggle>();
		lb.toggle.group = 2;
		lb.button = lb.GetComponent<UIButton>();
		Host.FillBlankReferences(lb);

		main.cashShop = NewCashShop(root, main);
		main.cashShop.gameObject.SetActive(false);

		BuildItemShop(root, main);

		Indemnification box = Go("Indemnification", root).AddComponent<Indemnification>();
		main.indemnification = box;
		box.lobbyMain = main;
		box.goBox = Go("Box", box.gameObject);
		box.goButton = Button(box.goBox, box, "ClickBox", "Open").gameObject;
		box.lbValue = LabelGroup("Value", box.gameObject);
		Host.FillBlankReferences(box);
		Button(box.goResult, box, "ClickClose", "Close");
		box.gameObject.SetActive(false);

		RandomMachine machine = Part<RandomMachine>(root);
		Button(machine.gameObject, machine, "ClickClose", "Close");
		main.randomMachine = machine.gameObject;
		machine.gameObject.SetActive(false);

		GameQuit quit = Part<GameQuit>(root);
		Button(quit.gameObject, quit, "ClickQuitAccept", "Accept");
		main.goGameQuit = quit.gameObject;
		quit.gameObject.SetActive(false);

		NewPopup(root).lobbyMain = main;
		ReviewPopup review = Part<ReviewPopup>(root);
		review.lobbyMain = main;
		Nest(review.goPopup, review.goChoose, review.goAccept, review.lbContent);
		Nest(review.goChoose, review.btChooseAccept, review.btChooseCancel);
		Nest(review.goAccept, review.btAccept);
	}

	// the item shop panel: five tab toggles and lists, the top group, the loadout slots, the drag camera, the alarm
	static void BuildItemShop(GameObject root, LobbyMain main)
	{
		ItemShop shop = Go("ItemShop", root).AddComponent<ItemShop>();
		GameObject go = shop.gameObject;
		shop.lobbyMian = main;
		// the shop's slide: its end tells the shop (ClickShop restarts it with TweenPosition.Begin)
		TweenPosition slide = go.AddComponent<TweenPosition>();
		slide.enabled = false;
		slide.onFinished.Add(new EventDelegate(shop, "ShowMoveFinish"));
		Button(main.goMenu, shop, "ClickShop", "Shop");
		Button(go, shop, "ClickShop", "Back");
		shop.tfItemListTap = Go("Tabs", go).transform;
		string[] tabs = { "Gun", "Character", "Pet", "Item", "Skill" };
		shop.tfLists = new Transform[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			shop.tfLists[i] = Go(tabs[i] + "List", go, typeof(UITable)).transform;
			UIToggle tab = Go(tabs[i], shop.tfItemListTap.gameObject).AddComponent<UIToggle>();
			tab.group = 3;
			tab.value = i == 0;
			EventDelegate onTab = new EventDelegate(shop, "ClickListTap");
			onTab.parameters[0].obj = tab;
			tab.onChange.Add(onTab);
		}
		shop.itemShopButton = shop.tfItemListTap.GetChild(3).GetComponent<UIToggle>();
		shop.skillShopButton = shop.tfItemListTap.GetChild(4).GetComponent<UIToggle>();
		UIDraggableCamera draggable = Go("DragCamera", go).AddComponent<UIDraggableCamera>();
		shop.tfDragCamera = draggable.transform;
		shop.dragCamera = Go("DragArea", go).AddComponent<UIDragCamera>();
		shop.dragCamera.draggableCamera = draggable;
		shop.dragCamera.gameObject.AddComponent<BoxCollider2D>();
		shop.equipAlarmItemObject = Go("EquipAlarm", go, typeof(TweenPosition), typeof(TweenAlpha), typeof(TweenScale));
		foreach (UITweener t in shop.equipAlarmItemObject.GetComponents<UITweener>()) t.enabled = false;
		shop.equipAlarmItemModel = Go("Model", shop.equipAlarmItemObject).transform;

		ShopTopGroup top = Go("TopGroup", go).AddComponent<ShopTopGroup>();
		top.goBuyButton = Button(top.gameObject, shop, "ClickItemBuy", "Buy").gameObject;
		top.goCancelButton = Button(top.gameObject, shop, "ClickBuyCancel", "Cancel").gameObject;
		Host.FillBlankReferences(top);
		shop.shopTopGroup = top;
		shop.selectionItem = Go("SelectionItem", go).AddComponent<SelectionItem>();
		shop.selectionItem.tfSlots = new Transform[3];
		for (int i = 0; i < 3; i++) shop.selectionItem.tfSlots[i] = Go("Slot" + i, shop.selectionItem.gameObject).transform;
		shop.selectionSkill = Go("SelectionSkill", go).AddComponent<SelectionSkill>();
		Host.FillBlankReferences(shop.selectionSkill);
		Host.FillBlankReferences(shop);

		// a card: its collider, toggle (before the button, so a click checks it first) and button on its own object
		shop.baseItem = Prefab(null, "ShopItem", typeof(BoxCollider2D), typeof(UIToggle), typeof(UIButton));
		ShopItem item = shop.baseItem.AddComponent<ShopItem>();
		item.toggle = item.GetComponent<UIToggle>();
		item.toggle.group = 1;
		item.button = item.GetComponent<UIButton>();
		Host.FillBlankReferences(item);
		item.goLock.SetActive(false);
	}

	// the message popup: its choose and accept panels and its text under the panel that shows them
	static LobbyPopup NewPopup(GameObject root)
	{
		LobbyPopup popup = Part<LobbyPopup>(root);
		Nest(popup.goPopup, popup.goChoose, popup.goAccept, popup.lbContent);
		Nest(popup.goChoose, popup.btChooseAccept, popup.btChooseCancel);
		Nest(popup.goAccept, popup.btAccept);
		return popup;
	}

	// puts blank parts (objects or components) under the panel that shows them
	static void Nest(GameObject parent, params Object[] parts)
	{
		foreach (Object o in parts) (o is GameObject ? ((GameObject)o).transform : ((Component)o).transform).SetParent(parent.transform, false);
	}

	// a display model: the root, and child 0 holding the offset the shop applies
	static void ModelPrefab(string path, string name)
	{
		Go("Model", Prefab(path + name, name));
	}
}
