using UnityEngine;

/// <summary>
/// Start class of scene 0. It reads the player data and the tables, takes the GDPR country code from
/// the device, then runs the consent check; once play may go on the logo scene opens.
/// </summary>
public class Intro : MonoBehaviour
{
	public GDPRController gdprController;

	void Start()
	{
		GameDataMgr.LoadData();
		SingletonMonoBehaviour<TableMgr>.Instance.LoadTable();

		Common.GetGDPRCountryCode();

		StartCoroutine(gdprController.Initialize(delegate()
		{
			Application.LoadLevel((int)GameDataMgr.Scene.Logo);
		}, true));
	}
}
