// The scenes Unity would load, as builders the host registers: shared assets, Intro (0) and Logo (1).
// Lobby (2, 3) is in LobbyScene.cs, Ingame (4) and its prefabs in IngameScene.cs.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterLobby();
	static partial void RegisterIngame();

	// every builder and every asset the game loads
	public static void Register()
	{
		RegisterLobby();
		RegisterIngame();
	}
}
