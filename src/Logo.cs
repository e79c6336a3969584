/*
 * Runs the splash scene as one Start coroutine: logos start transparent, the game logo animation
 * plays, then it waits for TableMgr to finish loading, sets up CubeZWarNative, ad mediation and
 * VelrovoIABManager once, and holds until a minimum real time has passed before loading a lobby
 * scene. CheckCrossPromotion is a separate coroutine that fetches a JSON list of promotions and
 * downloads the banner image into fields on Common.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;
using Assets.Scripts.Util;

public class Logo : MonoBehaviour
{
	public GameObject goGoogleplayLogo;
    public GameObject goLoading;
    public Image gameLogo;
    public Image[] surportLogos;
    public Text loadingText;
    public Image dalrozaLogo;
    public Image background;

	public float showTiem = 2f;
	public float fadeInTime = 1f;
	public float fadeOutTime = 1f;

    public Color backgroundFadeOutColor = Color.white;
    public float backgroundFadeOutTime = 1f;

    public float nextSceneDelayTiem = 3f;

    /// <summary>
    /// White with zero alpha; Awake assigns it so the logos and background begin invisible.
    /// </summary>
    Color color = new Color( 1f, 1f, 1f, 0f );
    
    void Awake()
    {
		QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
        goLoading.SetActive(false);

        for (int i = 0; i < surportLogos.Length; i++)
        {
            surportLogos[i].color = color;
        }
        gameLogo.color = color;
        background.color = color;
    }

    public void RevAuthenticate(bool isAuthenticate)
    {
        
    }

    IEnumerator Start()
    {

        GameDataMgr.currentLoadLevel = GameDataMgr.Scene.Logo;
		Debug.Log("social authenticate Start!");
		Debug.Log("social authenticate end!");

        yield return new WaitForSeconds(0.3f);
        gameLogo.color = Color.white;
        Animation logoAnim = gameLogo.GetComponent<Animation>();
        logoAnim.Play();
        yield return new WaitForSeconds(1f);

        goLoading.SetActive(true);

        // Start point for the minimum splash time checked before leaving; it is taken after the
        // 1.3 s of waits and the logo animation start above.
        float logoTime = Time.realtimeSinceStartup;
        UIFadeInOut.FadeIn( null, string.Empty, 1f, 0.5f, false, false );

        // 다음 프레임에서 시작 
        yield return new WaitForEndOfFrame();

        // 테이블 로딩 완료 후 진입 
        while (TableMgr.isLoad == false)
		{
			// Waits one frame per check, polling TableMgr.isLoad until the tables are ready.
			yield return 0;
        }

        // 다음 프레임에서 시작 
        yield return new WaitForEndOfFrame();

		Debug.Log("native init Start!");
		// isInit guards the native, ad and VelrovoIABManager setup so a later run of this scene
		// does not repeat it.
		if (!CubeZWarNative.Instance.isInit)
		{
            Debug.Log("cubewarnative init Start!");
			CubeZWarNative.Instance.init();
            Debug.Log("cubewarnative init end!");

            AdMobMediationManager.Instance.Initialize();

            VelrovoIABManager.Instance.Initialize();
        }
		Debug.Log("native end Start!");

		// 다음 프레임에서 시작 
		yield return new  WaitForEndOfFrame();
        
		// With nextSceneDelayTiem at 3 and loading done 1.2 s after logoTime, this loop waits
		// about 1.8 s more; if loading took longer, it exits at once.
		while (Time.realtimeSinceStartup - logoTime < this.nextSceneDelayTiem)
		{
			yield return 0;
		}

        yield return StartCoroutine(MoreGameManager.Instance.Initialize());
        yield return new WaitForSeconds(0.5f);
        UILoading.StartTiming("씬 로딩", "로고->로비");

        // Random.Range with int arguments excludes the upper bound, so this picks Lobby or the
        // scene one after it with even odds; the enum value is then used as the build index to
        // load.
        GameDataMgr.currentLoadLevel = (GameDataMgr.Scene)((int)GameDataMgr.Scene.Lobby + Random.Range(0, 2));
        Application.LoadLevel( (int)GameDataMgr.currentLoadLevel );
    }

	/// <summary>
	/// Queries the promotion service with the device language, keeps the image and store link of
	/// the last listed entry, then downloads that image. crossPromotionBannerShowed is cleared when
	/// an image URL is set and set true when none is, and the texture is stored only when the
	/// download succeeds.
	/// </summary>
	IEnumerator CheckCrossPromotion()
	{
		string url = string.Empty;
		url = "http://cross.example/ExtNotify/ExtNotify.aspx?os=aos&id=com.example.soccerking&country=" + Common.GetDeviceLangByAds() + "&screen=row" ;
			
		using (WWW www = new WWW (url))
		{
			yield return www;


			if (string.IsNullOrEmpty(www.error))
			{
				JsonData jsonData = JsonMapper.ToObject(www.text);
				// notilistcnt must exist and be positive before notilist is read; each entry
				// overwrites the Common fields, so with three entries only the third's URL plus
				// ".png" remains.
				if (FMUtil.JsonDataContainsKey(jsonData, "notilistcnt") && (int)jsonData["notilistcnt"] > 0 )
				{
					for (int i = 0; i < jsonData["notilist"].Count; i++) 
					{
						string id = (string) jsonData[ "notilist" ][ i ] [ "id" ];
						Common.crossPromotionBannerImage_url = (string) jsonData [ "notilist" ] [ i ] [ "url" ] + ".png";
						Common.crossPromotionBannerLink_url = "market://details?id=" + id;
					}
				}
			}

			www.Dispose();
		}

		Debug.Log(string.Format("Banner URL : {0}",Common.crossPromotionBannerImage_url));

		if (Common.crossPromotionBannerImage_url != string.Empty)
		{
			Common.crossPromotionBannerShowed = false;

			using( WWW downloadWWW = new WWW( Common.crossPromotionBannerImage_url ) )
			{
				yield return downloadWWW;

				if (string.IsNullOrEmpty(downloadWWW.error) && downloadWWW.texture != null )
				{
					Common.crossPromotionBannerImage = downloadWWW.texture;
				}
			}
		}
		else
		{
			Common.crossPromotionBannerShowed = true;
		}

		yield return null;
	}
}
