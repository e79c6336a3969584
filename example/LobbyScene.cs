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
		GameObject root = new GameObject("UI Root");
		root.AddComponent<Camera>();
		root.AddComponent<UICamera>();
		new GameObject("PlayerMgr").AddComponent<PlayerMgr>();

		LobbyMain main = ChildOf(root, "LobbyMain").AddComponent<LobbyMain>();
		main.goMenu = ChildOf(root, "Menu");
		main.btIndemnification = ButtonOn(main.goMenu, "RewardBox", main, "ClickIndemnification");
		ButtonOn(main.goMenu, "Start", main, "ClickStart");
		ButtonOn(main.goMenu, "LoadGame", main, "ClickLoadGame");
		GameObject goods = ChildOf(root, "Goods");
		main.lbGold = ChildOf(goods, "Gold").AddComponent<UILabel>();
		main.lbCrystal = ChildOf(goods, "Crystal").AddComponent<UILabel>();
		ButtonOn(goods, "CashGold", main, "ClickCashGold");
		ButtonOn(goods, "CashCrystal", main, "ClickCashCrystal");
		main.goContinue = ChildOf(root, "Continue");
		ButtonOn(main.goContinue, "Continue", main, "ClickContinue");
		ButtonOn(main.goContinue, "Cancel", main, "ClickContinueCancel");

		LobbyOption option = ChildOf(root, "Option").AddComponent<LobbyOption>();
		GameObject opt = option.gameObject;
		option.lobbyMain = main;
		option.gdprController = NewGDPRController(root);
		option.gdprCheckButton = ButtonOn(opt, "GDPR", option, "OnClickGDPRButton").gameObject;
		option.btShadowSetting = ButtonOn(opt, "Shadow", option, "ClickShadowEffect").gameObject.AddComponent<UISprite>();
		option.btSoundEffect = ButtonOn(opt, "EffectSound", option, "ClickEffectSound").gameObject.AddComponent<UISprite>();
		option.btSoundBackground = ButtonOn(opt, "Music", option, "ClickEffectBackground").gameObject.AddComponent<UISprite>();
		foreach (string[] b in new[] { new[] { "Language", "ClickLanguage" }, new[] { "Restoration", "ClickRestoration" },
			new[] { "Facebook", "ClickFacebookLink" }, new[] { "SignInOut", "ClickSignInOut" }, new[] { "CloudSave", "ClickCloudSave" },
			new[] { "CloudLoad", "ClickCloudLoad" }, new[] { "Help", "OnZenDeskURLOpen" } })
			ButtonOn(opt, b[0], option, b[1]);
		option.backgroundSound = ChildOf(root, "BGM").AddComponent<AudioSource>();
		option.backgroundSound.clip = new AudioClip { name = "Lobby", length = 60f };
		option.backgroundSound.loop = true;
		option.goCouponButton = ChildOf(opt, "Coupon");
		ChildOf(option.goCouponButton, "Label").AddComponent<UILabel>();
		Host.FillBlankReferences(option);

		LanguagePopup language = ChildOf(root, "LanguagePopup").AddComponent<LanguagePopup>();
		option.languagePopup = language;
		language.title = LabelGroup(language.gameObject, "Title");
		language.tfList = Table(language.gameObject, "List");
		GameObject languageButton = Host.CreatePrefab("LanguageButton");
		UIToggle languageToggle = languageButton.AddComponent<UIToggle>();
		languageToggle.group = 2;
		UIButton languageClick = languageButton.AddComponent<UIButton>();
		LanguageButton lb = languageButton.AddComponent<LanguageButton>();
		lb.toggle = languageToggle;
		lb.button = languageClick;
		Host.FillBlankReferences(lb);
		language.languageButton = languageButton;

		CashShop cash = ChildOf(root, "CashShop").AddComponent<CashShop>();
		main.cashShop = cash;
		cash.lobbyMian = main;
		cash.lbTitle = LabelGroup(cash.gameObject, "Title");
		cash.tfGoldList = Table(cash.gameObject, "GoldList");
		cash.tfCrystalList = Table(cash.gameObject, "CrystalList");
		Host.FillBlankReferences(cash);
		ButtonOn(cash.gameObject, "Close", cash, "ClickClose");
		GameObject cashItem = Host.CreatePrefab("CashItem");
		CashItem ci = cashItem.AddComponent<CashItem>();
		ci.button = cashItem.AddComponent<UIButton>();
		ci.lbCurrency = LabelGroup(cashItem, "Currency");
		Host.FillBlankReferences(ci);
		cash.baseItem = cashItem;
		cash.gameObject.SetActive(false);

		main.itemShop = BuildItemShop(root, main);

		Indemnification box = ChildOf(root, "Indemnification").AddComponent<Indemnification>();
		main.indemnification = box;
		box.lobbyMain = main;
		box.goBox = ChildOf(box.gameObject, "Box");
		box.goButton = ButtonOn(box.goBox, "Open", box, "ClickBox").gameObject;
		box.lbValue = LabelGroup(box.gameObject, "Value");
		Host.FillBlankReferences(box);
		ButtonOn(box.goResult, "Close", box, "ClickClose");
		box.gameObject.SetActive(false);

		RandomMachine machine = ChildOf(root, "RandomMachine").AddComponent<RandomMachine>();
		Host.FillBlankReferences(machine);
		ButtonOn(machine.gameObject, "Close", machine, "ClickClose");
		main.randomMachine = machine.gameObject;
		machine.gameObject.SetActive(false);

		GameQuit quit = ChildOf(root, "GameQuit").AddComponent<GameQuit>();
		Host.FillBlankReferences(quit);
		ButtonOn(quit.gameObject, "Accept", quit, "ClickQuitAccept");
		main.goGameQuit = quit.gameObject;
		quit.gameObject.SetActive(false);

		LobbyPopup popup = ChildOf(root, "LobbyPopup").AddComponent<LobbyPopup>();
		popup.lobbyMain = main;
		Host.FillBlankReferences(popup);
		Nest(popup.goPopup, popup.goChoose, popup.goAccept, popup.lbContent);
		Nest(popup.goChoose, popup.btChooseAccept, popup.btChooseCancel);
		Nest(popup.goAccept, popup.btAccept);
		ReviewPopup review = ChildOf(root, "ReviewPopup").AddComponent<ReviewPopup>();
		review.lobbyMain = main;
		Host.FillBlankReferences(review);
		Nest(review.goPopup, review.goChoose, review.goAccept, review.lbContent);
		Nest(review.goChoose, review.btChooseAccept, review.btChooseCancel);
		Nest(review.goAccept, review.btAccept);
	}

	// the item shop panel: five tab toggles and lists, the top group, the loadout slots, the drag camera, the alarm
	static ItemShop BuildItemShop(GameObject root, LobbyMain main)
	{
		ItemShop shop = ChildOf(root, "ItemShop").AddComponent<ItemShop>();
		GameObject go = shop.gameObject;
		shop.lobbyMian = main;
		ButtonOn(main.goMenu, "Shop", shop, "ClickShop");
		ButtonOn(go, "Back", shop, "ClickShop");
		shop.tfItemListTap = ChildOf(go, "Tabs").transform;
		string[] tabs = { "Gun", "Character", "Pet", "Item", "Skill" };
		shop.tfLists = new Transform[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			shop.tfLists[i] = Table(go, tabs[i] + "List");
			UIToggle tab = ChildOf(shop.tfItemListTap.gameObject, tabs[i]).AddComponent<UIToggle>();
			tab.group = 3;
			tab.value = i == 0;
			EventDelegate onTab = new EventDelegate(shop, "ClickListTap");
			onTab.parameters[0].obj = tab;
			tab.onChange.Add(onTab);
		}
		shop.itemShopButton = shop.tfItemListTap.GetChild(3).GetComponent<UIToggle>();
		shop.skillShopButton = shop.tfItemListTap.GetChild(4).GetComponent<UIToggle>();
		UIDraggableCamera draggable = ChildOf(go, "DragCamera").AddComponent<UIDraggableCamera>();
		shop.tfDragCamera = draggable.transform;
		shop.dragCamera = ChildOf(go, "DragArea").AddComponent<UIDragCamera>();
		shop.dragCamera.draggableCamera = draggable;
		shop.dragCamera.gameObject.AddComponent<BoxCollider2D>();
		shop.equipAlarmItemObject = ChildOf(go, "EquipAlarm");
		shop.equipAlarmItemObject.AddComponent<TweenPosition>().enabled = false;
		shop.equipAlarmItemObject.AddComponent<TweenAlpha>().enabled = false;
		shop.equipAlarmItemObject.AddComponent<TweenScale>().enabled = false;
		shop.equipAlarmItemModel = ChildOf(shop.equipAlarmItemObject, "Model").transform;

		ShopTopGroup top = ChildOf(go, "TopGroup").AddComponent<ShopTopGroup>();
		top.goBuyButton = ButtonOn(top.gameObject, "Buy", shop, "ClickItemBuy").gameObject;
		top.goCancelButton = ButtonOn(top.gameObject, "Cancel", shop, "ClickBuyCancel").gameObject;
		Host.FillBlankReferences(top);
		shop.shopTopGroup = top;
		shop.selectionItem = ChildOf(go, "SelectionItem").AddComponent<SelectionItem>();
		shop.selectionItem.tfSlots = new Transform[3];
		for (int i = 0; i < 3; i++) shop.selectionItem.tfSlots[i] = ChildOf(shop.selectionItem.gameObject, "Slot" + i).transform;
		shop.selectionSkill = ChildOf(go, "SelectionSkill").AddComponent<SelectionSkill>();
		Host.FillBlankReferences(shop.selectionSkill);
		Host.FillBlankReferences(shop);

		// a card: its collider, toggle (before the button, so a click checks it first) and button on its own object
		GameObject card = Host.CreatePrefab("ShopItem");
		card.AddComponent<BoxCollider2D>();
		UIToggle toggle = card.AddComponent<UIToggle>();
		toggle.group = 1;
		UIButton button = card.AddComponent<UIButton>();
		ShopItem item = card.AddComponent<ShopItem>();
		item.toggle = toggle;
		item.button = button;
		Host.FillBlankReferences(item);
		shop.baseItem = card;
		return shop;
	}

	static Transform Table(GameObject parent, string name)
	{
		return ChildOf(parent, name).AddComponent<UITable>().transform;
	}

	static UILabelGroupControl LabelGroup(GameObject parent, string name)
	{
		GameObject go = ChildOf(parent, name);
		ChildOf(go, "Label").AddComponent<UILabel>();
		return go.AddComponent<UILabelGroupControl>();
	}

	// puts blank parts (objects or components) under the panel that shows them
	static void Nest(GameObject parent, params Object[] parts)
	{
		foreach (Object o in parts) (o is GameObject ? ((GameObject)o).transform : ((Component)o).transform).SetParent(parent.transform, false);
	}

	// a display model: the root, and child 0 holding the offset the shop applies
	static void ModelPrefab(string path, string name)
	{
		GameObject p = Host.CreatePrefab(name);
		ChildOf(p, "Model");
		Host.RegisterAsset(path + name, p);
	}
}
