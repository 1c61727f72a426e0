public static class RandomSeedGenerator
{
	// A new seed for each run, drawn from the clock-seeded system generator.
	public static int GetSeed()
	{
		return new System.Random ().Next ();
	}
}
