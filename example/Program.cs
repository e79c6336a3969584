using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
	}
}
