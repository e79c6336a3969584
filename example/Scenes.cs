// The scenes Unity would load, as builders the host registers: shared assets, Intro (0) and Logo (1).
// Lobby (2, 3) is in LobbyScene.cs, Ingame (4) and its prefabs in IngameScene.cs.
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

	// a child object (an asset too when the parent is one)
	static GameObject ChildOf(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// an NGUI button whose onClick calls target.method, as the inspector wires it
	static UIButton ButtonOn(GameObject parent, string name, MonoBehaviour target, string method)
	{
		UIButton b = ChildOf(parent, name).AddComponent<UIButton>();
		b.onClick.Add(new EventDelegate(target, method));
		return b;
	}

	// the consent prompt with its intro and settings panels (the lobby's option screen has one too)
	public static GDPRController NewGDPRController(GameObject parent)
	{
		GDPRController gdpr = ChildOf(parent, "GDPRController").AddComponent<GDPRController>();
		Host.FillBlankReferences(gdpr);
		ButtonOn(gdpr.introGDPRCheckObject, "Agree", gdpr, "OnAgrre");
		ButtonOn(gdpr.introGDPRCheckObject, "Disagree", gdpr, "OnDisagree");
		ButtonOn(gdpr.introGDPRCheckObject, "LearnMore", gdpr, "OnClickLearnMoreButton");
		ButtonOn(gdpr.settingGDPRCheckObject, "Agree", gdpr, "OnAgrre");
		ButtonOn(gdpr.settingGDPRCheckObject, "Disagree", gdpr, "OnDisagree");
		ButtonOn(gdpr.settingGDPRCheckObject, "Close", gdpr, "OnCloseSettingGDPRCheckObject");
		ButtonOn(gdpr.settingGDPRAppCloseObject, "Quit", gdpr, "OnClickAppQuit");
		ButtonOn(gdpr.settingGDPRAppCloseObject, "Cancel", gdpr, "OnClickCloseAppQuit");
		return gdpr;
	}

	static void BuildIntro()
	{
		GameObject root = new GameObject("UI Root");
		root.AddComponent<Camera>();
		root.AddComponent<UICamera>();
		Intro intro = ChildOf(root, "Intro").AddComponent<Intro>();
		intro.gdprController = NewGDPRController(root);
	}

	static void BuildLogo()
	{
		GameObject canvas = new GameObject("Canvas");
		Logo logo = ChildOf(canvas, "Logo").AddComponent<Logo>();
		logo.surportLogos = new Image[] { ChildOf(canvas, "SupportLogo0").AddComponent<Image>(), ChildOf(canvas, "SupportLogo1").AddComponent<Image>() };
		Host.FillBlankReferences(logo);
		Animation anim = logo.gameLogo.gameObject.AddComponent<Animation>();
		anim.AddClip(new AnimationClip { name = "GameLogo", length = 1f }, "GameLogo");
	}

	// the fade overlay UIFadeInOut loads: background, logo with its fade clips, five loading images
	static GameObject FadeInOutPrefab()
	{
		GameObject p = Host.CreatePrefab("FadeInOut");
		UIFadeInOut fade = p.AddComponent<UIFadeInOut>();
		fade.back = ChildOf(p, "Back");
		Faded(fade.back);
		fade.logo = ChildOf(p, "Logo");
		GameObject logoAnim = ChildOf(fade.logo, "LogoAnimation");
		logoAnim.AddComponent<RectTransform>();
		Animation anim = logoAnim.AddComponent<Animation>();
		anim.AddClip(new AnimationClip { name = "LogoFadeIn", length = 0.5f }, "LogoFadeIn");
		anim.AddClip(new AnimationClip { name = "LogoFadeOut", length = 0.5f }, "LogoFadeOut");
		fade.loadingTexture = new Image[5];
		for (int i = 0; i < fade.loadingTexture.Length; i++)
			fade.loadingTexture[i] = Faded(ChildOf(p, "LoadingTexture" + i));
		return p;
	}

	static Image Faded(GameObject go)
	{
		Image image = go.AddComponent<Image>();
		go.AddComponent<UIGropupController>().GetComponent<CanvasGroup>().alpha = 0f;
		ChildOf(go, "Content");
		return image;
	}

	static GameObject UILoadingPrefab()
	{
		GameObject p = Host.CreatePrefab("UILoading");
		Host.FillBlankReferences(p.AddComponent<UILoading>());
		return p;
	}
}
