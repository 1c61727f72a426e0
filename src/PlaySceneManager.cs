/*
 * Holds the game-on flag and switches the HUD text between the waiting, playing and death screens.
 * Awake creates the global seed before Start displays it, and Start leaves the scene waiting.
 * StartGame sets GameOn and fades in, showing the HUD after 2 seconds; EndGame fades to black,
 * fills the death screen with seed and loot, and clears GameOn 2 seconds later. Text is hidden and
 * shown only through its alpha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MEC;

public class PlaySceneManager : MonoBehaviour
{
	private static PlaySceneManager PSM = null;
	public static PlaySceneManager instance { get { return PSM; } }

	[SerializeField] private TextMesh SeedTextDisplay;
	[SerializeField] private TextMesh EnemyCountTextDisplay;
	[SerializeField] private TextMesh LootCountTextDisplay;
	[SerializeField] private TextMesh WaitForStartTextDisplay;
	[SerializeField] private TextMesh DeathSeedTextDisplay;
	[SerializeField] private TextMesh DeathLootTextDisplay;
	[SerializeField] private TextMesh WaitForReturnTextDisplay;
	
	private List<TextMesh> textObjs;

	public bool GameOn = false;
	
	void Awake()
	{
		PSM = this;

		textObjs = new List<TextMesh> ();
		textObjs.Add (SeedTextDisplay);
		textObjs.Add (EnemyCountTextDisplay);
		textObjs.Add (LootCountTextDisplay);
		textObjs.Add (WaitForStartTextDisplay);
		textObjs.Add (DeathSeedTextDisplay);
		textObjs.Add (DeathLootTextDisplay);
		textObjs.Add (WaitForReturnTextDisplay);


		// SET GLOBAL SEED HERE
		GlobalSeed.newInstance (RandomSeedGenerator.GetSeed ());
	}
	
	void Start()
	{
		SeedTextDisplay.text = ("SEED: " + GlobalSeed.instance.getGlobalSeed());

		WaitForReturn ();
	}

	public void StartGame()
	{
		HideText (WaitForReturnTextDisplay);
		// GameOn turns true at once, so EnemySpawners starts counting immediately, while the HUD
		// appears 2 s later.
		GameOn = true;
		Timing.RunCoroutine (StartFadeFromBlack ());
	}
	
	public void EndGame()
	{
		Timing.RunCoroutine (EndFadeToBlack ());
		
	}
	
	public void WaitForReturn()
	{
		HideText (SeedTextDisplay);
		HideText (DeathSeedTextDisplay);
		HideText (DeathLootTextDisplay);
		ShowText (WaitForReturnTextDisplay);

	}
	
	private IEnumerator<float> StartFadeFromBlack()
	{
		SceneFader.instance.StartFadeFromBlack (1.5f);
		// The wait is 2 s against a 1.5 s fade, so the text appears after the screen is clear.
		yield return Timing.WaitForSeconds (2);
		ShowText (SeedTextDisplay);
		ShowText (EnemyCountTextDisplay);
		ShowText (LootCountTextDisplay);
	}
	
	private IEnumerator<float> EndFadeToBlack()
	{
		SceneFader.instance.StartFadeToBlack (1.5f);
		// The death texts are filled in before the fade, so they are ready when shown.
		DeathSeedTextDisplay.text = ("SEED: " + GlobalSeed.instance.getGlobalSeed());
		DeathLootTextDisplay.text = ("LOOT: " + Loot.instance.getCurrentLoot());

		yield return Timing.WaitForSeconds (2);
		
		HideText (SeedTextDisplay);
		HideText (EnemyCountTextDisplay);
		HideText (LootCountTextDisplay);
		
		ShowText (DeathSeedTextDisplay);
		ShowText (DeathLootTextDisplay);
		ShowText (WaitForReturnTextDisplay);

		// GameOn stays true for 2 s after EndGame, so spawning continues during the fade; each
		// call to EndGame starts its own fade.
		GameOn = false;
	}
	
	void HideText(TextMesh t)
	{
		// Only the alpha changes; the text's RGB is kept.
		Color col = t.color;
		col.a = 0f;
		t.color = col;
	}
	
	void ShowText(TextMesh t)
	{
		Color col = t.color;
		col.a = 1f;
		t.color = col;
	}
}
