using System;
using System.IO;
using UnityEngine;
using Xunit;

public class IngameCombatTests : TestBase
{
	readonly StringWriter errors = new StringWriter();

	public IngameCombatTests() { Console.SetError(errors); }

	void StartRun(float seconds)
	{
		GameDataMgr.LoadData();
		GameDataMgr.currentLoadLevel = GameDataMgr.Scene.Ingame;
		LoadSceneAndRun(4, seconds);
	}

	[Fact]
	public void Smoke()
	{
		StartRun(5f);
		File.AppendAllText("/tmp/w2/log.txt", "\n" + "enemies " + UnityEngine.Object.FindObjectsOfType<NpcCharacter>().Length);
		Run(10f);
		File.AppendAllText("/tmp/w2/log.txt", "\n" + "health " + Find<PlayerMgr>().playerCharacter.Health);
		File.WriteAllText("/tmp/w2/err.txt", errors.ToString());
		Assert.Equal("", errors.ToString());
	}
}
