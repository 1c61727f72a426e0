using UnityEngine;

public class GlobalSeed
{
	private static GlobalSeed GS = null;
	public static GlobalSeed instance { get { return GS; } }

	private int seed;

	// Also seeds UnityEngine.Random, so the seed shown is the one the enemy-type rolls draw from.
	public static void newInstance(int newSeed)
	{
		GS = new GlobalSeed ();
		GS.seed = newSeed;
		Random.InitState (newSeed);
	}

	public int getGlobalSeed()
	{
		return seed;
	}
}
