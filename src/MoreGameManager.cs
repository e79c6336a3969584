using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Assets.Scripts.Util;
public class MoreGamePackage
{
	public string aosPackage;
	public string iosAppID;
	public string imageURL;
	
	public Texture2D itemBGTexture;
}

public class MoreGameManager : MonoBehaviour 
{
	private static MoreGameManager _instance = null;
	
	public Texture2D mainBGTexture;
	public Texture2D closeBGTexture;
	public Texture2D moreBGTexture;
	public Texture2D startBGTexture;
	public Texture2D itemBackBGTexture;
	public Texture2D gotItTexture;
	
	public string mainBG_URL;
	public string gotIt_URL;
	public string itemBackBG_URL;
	public string moreBG_URL;
	public string startBG_URL;
	public string closeBG_URL;
	
	public bool isDownloadComplete;
	
	public List<MoreGamePackage> moreGamePackages = new List<MoreGamePackage>();
	
	public static MoreGameManager Instance 
	{
		get {
			if (null == _instance)
			{
				_instance = FindObjectOfType(typeof(MoreGameManager)) as MoreGameManager;
				if (!_instance)
				{
					GameObject container = new GameObject();
					container.name = "MoreGameManager";
					_instance = container.AddComponent(typeof(MoreGameManager)) as MoreGameManager;
					DontDestroyOnLoad(container);
				}
			}
			return _instance;
		}
	}
	
	public IEnumerator Initialize()
	{
		moreGamePackages.Clear();
		moreGamePackages = new List<MoreGamePackage>();
		
		WWW downloadWWW = new WWW("https://cdn.example/new_morelist/arcade/morelist.json");
		yield return downloadWWW;
		if(string.IsNullOrEmpty(downloadWWW.error)  && downloadWWW.text != null )
		{		
			JsonData jsonData = JsonMapper.ToObject( downloadWWW.text );
			
			string deny_Appid = (string)jsonData["DENY_APPID"];
			string[] denyAppID = deny_Appid.Split('|');
			
			for ( int i = 0; i < denyAppID.Length; i++ )
			{
				if( denyAppID[i].Equals(Application.identifier) )
				{
					downloadWWW.Dispose();
					downloadWWW = null;
					yield break;
				}
			}
			
			int rate = (int)jsonData["RATE"];
			int rand = UnityEngine.Random.Range(1,100);
			
			#if UNITY_ANDROID
			if(Common.isFirstShowMoreGame == true)
			{
				rand = 0;
			}
			#endif
			
			if(rand <= rate)
			{
				mainBG_URL 		= (string)jsonData["BG_IMG_URL_ROW"];
				gotIt_URL 		= (string)jsonData["GOTIT_IMG_URL"];
				itemBackBG_URL 	= (string)jsonData["ICONBACK_IMG_URL"];
				moreBG_URL 		= (string)jsonData["MORE_IMG_URL"];
				startBG_URL 	= (string)jsonData["START_IMG_URL"];
				closeBG_URL 	= (string)jsonData["X_IMG_URL"];
				
				for( int i = 0 ; i < jsonData["PACKAGE"].Count; i++ )
				{
					if( (string)jsonData["PACKAGE"][i]["AOS_PACKAGE"] == "com.velrovo.czw" ||
						(string)jsonData["PACKAGE"][i]["iOS_APPID"] == "1435982251" )
					{
						continue;
					}
					
					bool isAllown = false;
					bool isDeny = false;
					
					string allowCountry = (string)jsonData["PACKAGE"][i]["AOS_ALLOW_CONTRY_CODE"];
					string denyCountry = (string)jsonData["PACKAGE"][i]["AOS_DENY_CONTRY_CODE"];
					
					string[] allowCountries = allowCountry.Split('|');
					string[] denyCountries = denyCountry.Split('|');
					
					for( int j = 0; j < allowCountries.Length; j++ )
					{
						if( allowCountries[j] != string.Empty && allowCountries[j] == Common.GetDeviceLangByAds())
						{
							isAllown = true;
						}						
					}
					
					if( isAllown == false )
					{
						for( int j = 0; j < denyCountries.Length; j++ )
						{					
							if( denyCountries[j] != string.Empty && denyCountries[j] == Common.GetDeviceLangByAds())
							{
								isDeny = true;
							}
						}
					}
					
					if( isDeny == true )
					{
						continue;
					}
					
					MoreGamePackage moreGamePackage = new MoreGamePackage();
					moreGamePackage.aosPackage = (string)jsonData["PACKAGE"][i]["AOS_PACKAGE"];
					moreGamePackage.iosAppID = (string)jsonData["PACKAGE"][i]["iOS_APPID"];
					moreGamePackage.imageURL = (string)jsonData["PACKAGE"][i]["IMG_URL"];
					
					moreGamePackages.Add(moreGamePackage);
				}
			}	
		}
		downloadWWW.Dispose();
		downloadWWW = null;
		
		if( mainBG_URL != null && mainBG_URL != string.Empty )
		{
			string fileName = mainBG_URL.Substring(mainBG_URL.LastIndexOf('/') + 1 ,mainBG_URL.Length- mainBG_URL.LastIndexOf('/') - 1);			
			string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;
			
			byte[] textureBuffer;			
			FMUtil.ReadFile( diskFullPath, out textureBuffer );
			
			if (textureBuffer != null)
			{
				mainBGTexture = new Texture2D(720, 1280);
				mainBGTexture.LoadImage(textureBuffer);
			}
			else
			{
				string url = mainBG_URL + ".png";
				
				WWW imageDownloadWWW = new WWW (url);			
				yield return imageDownloadWWW;			
				// texture makes a new texture on each read, so it is read once.
				Texture2D texture = string.IsNullOrEmpty(imageDownloadWWW.error) ? imageDownloadWWW.texture : null;
				if (texture != null)
				{
					mainBGTexture = texture;
					FMUtil.WriteFile( imageDownloadWWW.bytes, diskFullPath );
				}	
				imageDownloadWWW.Dispose();
				imageDownloadWWW = null;
			}
		}
		
		if( gotIt_URL != null && gotIt_URL != string.Empty )
		{
			string fileName = gotIt_URL.Substring(gotIt_URL.LastIndexOf('/') + 1 ,gotIt_URL.Length- gotIt_URL.LastIndexOf('/') - 1);			
			string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;
			
			byte[] textureBuffer;			
			FMUtil.ReadFile( diskFullPath, out textureBuffer );
			
			if (textureBuffer != null)
			{
				gotItTexture = new Texture2D(168, 44);
				gotItTexture.LoadImage(textureBuffer);
			}
			else
			{
				string url = gotIt_URL + ".png";
				
				WWW imageDownloadWWW = new WWW (url);			
				yield return imageDownloadWWW;			
				Texture2D texture = string.IsNullOrEmpty(imageDownloadWWW.error) ? imageDownloadWWW.texture : null;
				if (texture != null)
				{
					gotItTexture = texture;
					FMUtil.WriteFile( imageDownloadWWW.bytes, diskFullPath );
				}	
				imageDownloadWWW.Dispose();
				imageDownloadWWW = null;
			}
		}
		
		if( itemBackBG_URL != null && itemBackBG_URL != string.Empty )
		{
			string fileName = itemBackBG_URL.Substring(itemBackBG_URL.LastIndexOf('/') + 1 ,itemBackBG_URL.Length- itemBackBG_URL.LastIndexOf('/') - 1);			
			string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;
			
			byte[] textureBuffer;			
			FMUtil.ReadFile( diskFullPath, out textureBuffer );
			
			if (textureBuffer != null)
			{
				itemBackBGTexture = new Texture2D(180, 180);
				itemBackBGTexture.LoadImage(textureBuffer);
			}
			else
			{
				string url = itemBackBG_URL + ".png";
				
				WWW imageDownloadWWW = new WWW (url);			
				yield return imageDownloadWWW;			
				Texture2D texture = string.IsNullOrEmpty(imageDownloadWWW.error) ? imageDownloadWWW.texture : null;
				if (texture != null)
				{
					itemBackBGTexture = texture;
					FMUtil.WriteFile( imageDownloadWWW.bytes, diskFullPath );
				}	
				imageDownloadWWW.Dispose();
				imageDownloadWWW = null;
			}
		}
		
		if( moreBG_URL != null && moreBG_URL != string.Empty )
		{
			string fileName = moreBG_URL.Substring(moreBG_URL.LastIndexOf('/') + 1 ,moreBG_URL.Length- moreBG_URL.LastIndexOf('/') - 1);			
			string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;
			
			byte[] textureBuffer;			
			FMUtil.ReadFile( diskFullPath, out textureBuffer );
			
			if (textureBuffer != null)
			{
				moreBGTexture = new Texture2D(172,133);
				moreBGTexture.LoadImage(textureBuffer);
			}
			else
			{
				string url = moreBG_URL + ".png";
				
				WWW imageDownloadWWW = new WWW (url);			
				yield return imageDownloadWWW;			
				Texture2D texture = string.IsNullOrEmpty(imageDownloadWWW.error) ? imageDownloadWWW.texture : null;
				if (texture != null)
				{
					moreBGTexture = texture;
					FMUtil.WriteFile( imageDownloadWWW.bytes, diskFullPath );
				}	
				imageDownloadWWW.Dispose();
				imageDownloadWWW = null;
			}
		}
		
		if( startBG_URL != null && startBG_URL != string.Empty )
		{
			string fileName = startBG_URL.Substring(startBG_URL.LastIndexOf('/') + 1 ,startBG_URL.Length- startBG_URL.LastIndexOf('/') - 1);			
			string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;
			
			byte[] textureBuffer;			
			FMUtil.ReadFile( diskFullPath, out textureBuffer );
			
			if (textureBuffer != null)
			{
				startBGTexture = new Texture2D(412,133);
				startBGTexture.LoadImage(textureBuffer);
			}
			else
			{
				string url = startBG_URL + ".png";
				
				WWW imageDownloadWWW = new WWW (url);			
				yield return imageDownloadWWW;			
				Texture2D texture = string.IsNullOrEmpty(imageDownloadWWW.error) ? imageDownloadWWW.texture : null;
				if (texture != null)
				{
					startBGTexture = texture;
					FMUtil.WriteFile( imageDownloadWWW.bytes, diskFullPath );
				}	
				imageDownloadWWW.Dispose();
				imageDownloadWWW = null;
			}
		}
		
		if( closeBG_URL != null && closeBG_URL != string.Empty )
		{
			string fileName = closeBG_URL.Substring(closeBG_URL.LastIndexOf('/') + 1 ,closeBG_URL.Length- closeBG_URL.LastIndexOf('/') - 1);			
			string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;
			
			byte[] textureBuffer;			
			FMUtil.ReadFile( diskFullPath, out textureBuffer );
			
			if (textureBuffer != null)
			{
				closeBGTexture = new Texture2D( 75, 75 );
				closeBGTexture.LoadImage(textureBuffer);
			}
			else
			{
				string url = closeBG_URL + ".png";
				
				WWW imageDownloadWWW = new WWW (url);			
				yield return imageDownloadWWW;			
				Texture2D texture = string.IsNullOrEmpty(imageDownloadWWW.error) ? imageDownloadWWW.texture : null;
				if (texture != null)
				{
					closeBGTexture = texture;
					FMUtil.WriteFile( imageDownloadWWW.bytes, diskFullPath );
				}	
				imageDownloadWWW.Dispose();
				imageDownloadWWW = null;
			}
		}
		
		for ( int i = 0; i < moreGamePackages.Count; i++)
		{			
			string fileName = moreGamePackages[i].imageURL.Substring(moreGamePackages[i].imageURL.LastIndexOf('/') + 1 ,moreGamePackages[i].imageURL.Length- moreGamePackages[i].imageURL.LastIndexOf('/') - 1);			
			string diskFullPath = Common.PatchFileFullPathFromDisk + "/" + fileName;
			
			byte[] textureBuffer;			
			FMUtil.ReadFile( diskFullPath, out textureBuffer );
			
			if (textureBuffer != null)
			{
				moreGamePackages[i].itemBGTexture = new Texture2D(128,128);
				moreGamePackages[i].itemBGTexture.LoadImage(textureBuffer);
			}
			else
			{
				string url = moreGamePackages[i].imageURL + ".png";
				
				WWW imageDownloadWWW = new WWW (url);			
				yield return imageDownloadWWW;			
				if (string.IsNullOrEmpty(imageDownloadWWW.error) && imageDownloadWWW.texture != null)
				{
					moreGamePackages[i].itemBGTexture = imageDownloadWWW.texture;
					FMUtil.WriteFile( imageDownloadWWW.bytes, diskFullPath );
				}	
				imageDownloadWWW.Dispose();
				imageDownloadWWW = null;
			}
		}
		isDownloadComplete = true;
		yield return null;
	}
}
