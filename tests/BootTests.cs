/*
 * Drives the game from build scene 0 to the lobby and checks that everything the boot sets up is
 * ready, then restarts the game and checks that a second boot reaches the lobby again without
 * starting the services a second time.
 */
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class BootTests : TestBase
{
	[Fact]
	public void J01_BootToLobby_PassesIntroAndLogo_StartsServicesOnce()
	{
		Host.LoadScene(0);
		Host.Frame();
		Assert.Equal(0, SceneIndex);
		BootToLobby();

		Assert.Contains(SceneIndex, new[] { 2, 3 });
		Assert.True(LobbyMain._instance != null && LobbyMain._instance.isActiveAndEnabled);
		Assert.True(TableMgr.isLoad);
		Assert.NotNull(GameDataMgr.playerData);
		Assert.Equal("us", Common.gdprCountryCode);
		Assert.True(CubeZWarNative.Instance.isInit);
		Assert.True(FB.IsInitialized);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<AdMobMediationManager>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<VelrovoIABManager>());

		// a restart boots again through the intro and the logo; the services are not started a second time
		Common.GameRestart();
		Host.Frame();
		Assert.Equal(0, SceneIndex);
		BootToLobby();
		Assert.Contains(SceneIndex, new[] { 2, 3 });
		// One ActivatedApp event across both boots shows that the Facebook start ran once, and one
		// AdMob manager shows that the restart made no second one.
		Assert.Single(FB.LoggedEvents, e => e.Name == AppEventName.ActivatedApp);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<AdMobMediationManager>());
	}
}
