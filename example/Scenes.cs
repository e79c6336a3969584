// The scenes Unity would load, as builders the host registers: shared assets, Intro (0) and Logo (1), and the
// helpers every builder uses. Lobby (2, 3) is in LobbyScene.cs, Ingame (4) and its prefabs in IngameScene.cs.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void RegisterLobby();
	static partial void RegisterIngame();

	// every builder and every asset the game loads
	public static void Register()
	{
		Host.RegisterAsset("FadeInOut", FadeInOutPrefab());
		Host.RegisterAsset("UILoading", UILoadingPrefab());
		Host.RegisterScene(0, "Intro", BuildIntro);
		Host.RegisterScene(1, "Logo", BuildLogo);
		RegisterLobby();
		RegisterIngame();
	}

	// an object holding these components: a scene root without a parent, else a child (an asset under an asset)
	public static GameObject Go(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// a prefab holding these components; registered under path unless path is null
	public static GameObject Prefab(string path, string name, params Type[] components)
	{
		GameObject go = Host.CreatePrefab(name);
		foreach (Type t in components) go.AddComponent(t);
		if (path != null) Host.RegisterAsset(path, go);
		return go;
	}

	// a game component on its own object (named after its type unless named), its engine/UI fields given blank objects
	public static T Part<T>(GameObject parent, string name = null) where T : MonoBehaviour
	{
		T c = Go(name ?? typeof(T).Name, parent).AddComponent<T>();
		Host.FillBlankReferences(c);
		return c;
	}

	// an NGUI button (named after the method unless named) whose onClick calls target.method, as the inspector wires it
	public static UIButton Button(GameObject parent, MonoBehaviour target, string method, string name = null)
	{
		UIButton b = Go(name ?? method, parent, typeof(UISprite)).AddComponent<UIButton>();
		b.onClick.Add(new EventDelegate(target, method));
		return b;
	}

	static UILabelGroupControl LabelGroup(string name, GameObject parent)
	{
		GameObject go = Go(name, parent);
		Go("Label", go, typeof(UILabel));
		return go.AddComponent<UILabelGroupControl>();
	}

	// the consent prompt with its intro and settings panels (the lobby's option screen has one too)
	static GDPRController NewGDPRController(GameObject parent)
	{
		GDPRController gdpr = Part<GDPRController>(parent);
		Button(gdpr.introGDPRCheckObject, gdpr, "OnAgrre", "Agree");
		Button(gdpr.introGDPRCheckObject, gdpr, "OnDisagree", "Disagree");
		Button(gdpr.introGDPRCheckObject, gdpr, "OnClickLearnMoreButton", "LearnMore");
		Button(gdpr.settingGDPRCheckObject, gdpr, "OnAgrre", "Agree");
		Button(gdpr.settingGDPRCheckObject, gdpr, "OnDisagree", "Disagree");
		Button(gdpr.settingGDPRCheckObject, gdpr, "OnCloseSettingGDPRCheckObject", "Close");
		Button(gdpr.settingGDPRAppCloseObject, gdpr, "OnClickAppQuit", "Quit");
		Button(gdpr.settingGDPRAppCloseObject, gdpr, "OnClickCloseAppQuit", "Cancel");
		return gdpr;
	}

	// the cash shop: gold and crystal lists built from the item prefab (the lobby's and the in-game revival offer's)
	static CashShop NewCashShop(GameObject parent, LobbyMain main)
	{
		CashShop cash = Go("CashShop", parent).AddComponent<CashShop>();
		cash.lobbyMian = main;
		cash.lbTitle = LabelGroup("Title", cash.gameObject);
		cash.tfGoldList = Go("GoldList", cash.gameObject, typeof(UITable)).transform;
		cash.tfCrystalList = Go("CrystalList", cash.gameObject, typeof(UITable)).transform;
		GameObject item = Prefab(null, "CashItem");
		CashItem ci = item.AddComponent<CashItem>();
		ci.button = item.AddComponent<UIButton>();
		ci.lbCurrency = LabelGroup("Currency", item);
		Host.FillBlankReferences(ci);
		cash.baseItem = item;
		Host.FillBlankReferences(cash);
		Button(cash.gameObject, cash, "ClickClose", "Close");
		return cash;
	}

	static void BuildIntro()
	{
		GameObject root = Go("UI Root", null, typeof(Camera), typeof(UICamera));
		Go("Intro", root).AddComponent<Intro>().gdprController = NewGDPRController(root);
	}

	static void BuildLogo()
	{
		GameObject canvas = new GameObject("Canvas");
		Logo logo = Go("Logo", canvas).AddComponent<Logo>();
		logo.surportLogos = new Image[] { Go("SupportLogo0", canvas).AddComponent<Image>(), Go("SupportLogo1", canvas).AddComponent<Image>() };
		Host.FillBlankReferences(logo);
		Animation anim = logo.gameLogo.gameObject.AddComponent<Animation>();
		anim.AddClip(new AnimationClip { name = "GameLogo", length = 1f }, "GameLogo");
	}

	// the fade overlay UIFadeInOut loads: background, logo with its fade clips, five loading images
	static GameObject FadeInOutPrefab()
	{
		GameObject p = Host.CreatePrefab("FadeInOut");
		UIFadeInOut fade = p.AddComponent<UIFadeInOut>();
		fade.back = Go("Back", p);
		Faded(fade.back);
		fade.logo = Go("Logo", p);
		Animation anim = Go("LogoAnimation", fade.logo, typeof(RectTransform)).AddComponent<Animation>();
		anim.AddClip(new AnimationClip { name = "LogoFadeIn", length = 0.5f }, "LogoFadeIn");
		anim.AddClip(new AnimationClip { name = "LogoFadeOut", length = 0.5f }, "LogoFadeOut");
		fade.loadingTexture = new Image[5];
		for (int i = 0; i < fade.loadingTexture.Length; i++)
			fade.loadingTexture[i] = Faded(Go("LoadingTexture" + i, p));
		return p;
	}

	static Image Faded(GameObject go)
	{
		Image image = go.AddComponent<Image>();
		go.AddComponent<UIGropupController>().GetComponent<CanvasGroup>().alpha = 0f;
		Go("Content", go);
		return image;
	}

	static GameObject UILoadingPrefab()
	{
		GameObject p = Host.CreatePrefab("UILoading");
		Host.FillBlankReferences(p.AddComponent<UILoading>());
		return p;
	}
}
