/*
 * Turns the current type weights into a concrete enemy. ConfigureNewlySpawnedEnemy forces Red when
 * the active pool is crowded and otherwise rolls a type by weight. Configurate then copies that
 * type's inspector-set sprites, speed, HP and wind-up time onto the EnemyLifecycle. The weights
 * are public so DifficultyRamp can change them during play.
 */
using UnityEngine;
using System;

public class EnemyWeightandFeatureDoer : MonoBehaviour {

    [SerializeField] Sprite PurpleGeneral, PurplePrep;
    [SerializeField] Sprite BlueGeneral, BluePrep;
    [SerializeField] Sprite YellowGeneral, YellowPrep;
    [SerializeField] Sprite RedGeneral, RedPrep;

    [SerializeField] float PurpleMoveSpeed, BlueMoveSpeed, YellowMoveSpeed, RedMoveSpeed;
    [SerializeField] int PurpleHP, BlueHP, YellowHP, RedHP;
    [SerializeField] float PurplePrepSeconds, BluePrepSeconds, YellowPrepSeconds, RedPrepSeconds;
    /// <summary>
    /// YellowWeight starts at 1 here, but newDifficultyRamp overwrites all four weights.
    /// </summary>
    public float PurpleWeight, BlueWeight, YellowWeight = 1, RedWeight;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ConfigureNewlySpawnedEnemy(EnemyLifecycle e, int activeEnemyPoolCount, int EnemyCapacity)
    {
        // Red is forced above 80% of capacity: with a capacity of 50, 41 active enemies give Red,
        // while 40 still roll.
        if (activeEnemyPoolCount > EnemyCapacity * 0.8f)
        {
            Configurate("Red", e);
        }
        else
        {
            Configurate(RollForType(), e);
        }
    }

    string RollForType()
    {
        float total = PurpleWeight + BlueWeight + YellowWeight + RedWeight;
        // The weights need not sum to 1. The roll lands on a line split into consecutive bands, so
        // weights 0.5, 1, 0, 0 give Purple for [0, 0.5) and Blue for [0.5, 1.5). Range's upper end
        // is inclusive, so a roll equal to the total, or all weights at zero, falls through to
        // Red.
        float randNum = UnityEngine.Random.Range(0, total);

        if (randNum < PurpleWeight)
        {
            return "Purple";
        }

        else if (randNum < PurpleWeight + BlueWeight)
        {
            return "Blue";
        }

        else if (randNum < PurpleWeight + BlueWeight + YellowWeight)
        {
            return "Yellow";
        }

        else if (randNum < PurpleWeight + BlueWeight + YellowWeight + RedWeight)
        {
            return "Red";
        }
        else { return "Red"; }
    }

    void Configurate(string enemyType , EnemyLifecycle EL)
    {
        // Sets startingHP and HP to the same value. A name not matched here leaves the enemy
        // unchanged.
        if (enemyType == "Purple")
        {
                EL.GeneralSprite = PurpleGeneral;
                EL.PrepSprite = PurplePrep;
                EL.regularMoveSpeed = PurpleMoveSpeed;
                EL.startingHP = PurpleHP;
                EL.HP = PurpleHP;
                EL.prepSeconds = PurplePrepSeconds;
        } else if (enemyType == "Blue")
        {
                EL.GeneralSprite = BlueGeneral;
                EL.PrepSprite = BluePrep;
                EL.regularMoveSpeed = BlueMoveSpeed;
                EL.startingHP = BlueHP;
                EL.HP = BlueHP;
                EL.prepSeconds = BluePrepSeconds;
        }
        else if (enemyType == "Yellow")
        {
                EL.GeneralSprite = YellowGeneral;
                EL.PrepSprite = YellowPrep;
                EL.regularMoveSpeed = YellowMoveSpeed;
                EL.startingHP = YellowHP;
                EL.HP = YellowHP;
                EL.prepSeconds = YellowPrepSeconds;
        }
        else if (enemyType == "Red")
        {
                EL.GeneralSprite = RedGeneral;
                EL.PrepSprite = RedPrep;
                EL.regularMoveSpeed = RedMoveSpeed;
                 EL.startingHP = RedHP;
                EL.HP = RedHP;
                EL.prepSeconds = RedPrepSeconds;
        }
    }
}
