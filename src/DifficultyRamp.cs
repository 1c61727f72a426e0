/*
 * Drives game difficulty over time. newDifficultyRamp resets the spawn period and the enemy-type
 * weights, then runs five parallel MEC coroutines that shorten EnemySpawners' spawn period and
 * slide the weights on the EnemyWeightandFeatureDoer that sits beside this component. All five
 * coroutines share one tag, so KillDifficultyRamps stops them together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MEC;

public class DifficultyRamp : MonoBehaviour
{
    /// <summary>
    /// Fetched in Start from the same GameObject and null until then, so a ramp can only begin
    /// after Start has run.
    /// </summary>
    EnemyWeightandFeatureDoer EWFD;
    /// <summary>
    /// Awake stores the instance, so this returns whichever component woke last, or null before any
    /// Awake has run.
    /// </summary>
    public static DifficultyRamp instance => DR;
     static DifficultyRamp DR = null;

    void Awake()
    {
            DR = this;
    }

    void Start()
    {
        EWFD = GetComponent<EnemyWeightandFeatureDoer>();
    }

    /// <summary>
    /// Restores the starting state (purple only, one spawn every 2 s) before the coroutines start.
    /// Starting again without KillDifficultyRamps leaves the earlier coroutines running alongside
    /// the new ones, all writing the same fields.
    /// </summary>
    public void newDifficultyRamp()
    {
        EnemySpawners.instance.enemySpawnPeriodSeconds = 2.0f;
        EWFD.PurpleWeight = 1;
        EWFD.BlueWeight = 0;
        EWFD.YellowWeight = 0;
        EWFD.RedWeight = 0;
        Timing.RunCoroutine(SpawnRateRamp(), Segment.SlowUpdate, "DifficultyRamp");
        Timing.RunCoroutine(PurpleWeightRamp(), Segment.SlowUpdate, "DifficultyRamp");
        Timing.RunCoroutine(BlueWeightRamp(), Segment.SlowUpdate, "DifficultyRamp");
        Timing.RunCoroutine(YellowWeightRamp(), Segment.SlowUpdate, "DifficultyRamp");
        Timing.RunCoroutine(RedWeightRamp(), Segment.SlowUpdate, "DifficultyRamp");
    }

    public void KillDifficultyRamps()
    {
        Timing.KillCoroutines("DifficultyRamp");
    }

    /// <summary>
    /// Step schedule measured from the start call: the period is 1 s at 10 s, 0.75 at 20 s, 0.5 at
    /// 50 s, 0.4 at 80 s, 0.2 at 110 s, and 0.1 from 140 s on.
    /// </summary>
    IEnumerator<float> SpawnRateRamp()
    {
        yield return Timing.WaitForSeconds(10.0f);
        EnemySpawners.instance.enemySpawnPeriodSeconds = 1.0f;
        yield return Timing.WaitForSeconds(10.0f);
        EnemySpawners.instance.enemySpawnPeriodSeconds = 0.75f;
        yield return Timing.WaitForSeconds(30.0f);
        EnemySpawners.instance.enemySpawnPeriodSeconds = 0.5f;
        yield return Timing.WaitForSeconds(30.0f);
        EnemySpawners.instance.enemySpawnPeriodSeconds = 0.4f;
        yield return Timing.WaitForSeconds(30.0f);
        EnemySpawners.instance.enemySpawnPeriodSeconds = 0.2f;
        yield return Timing.WaitForSeconds(30.0f);
        EnemySpawners.instance.enemySpawnPeriodSeconds = 0.1f;
    }

    IEnumerator<float> PurpleWeightRamp()
    {
        yield return Timing.WaitForSeconds(30);
        float startTime = Time.time;
        while (EWFD.PurpleWeight > 0)
        {
            float RampDownSeconds = 60f;
            // InverseLerp clamps to 0..1, so the weight falls linearly and lands on exactly 0,
            // which ends the loop. For example, 45 s into the ramp gives progress 0.75 and weight
            // 0.25.
            float progressThroughRamp = Mathf.InverseLerp(startTime, startTime + RampDownSeconds, Time.time);
            EWFD.PurpleWeight = Mathf.Lerp(1, 0, progressThroughRamp);
            yield return Timing.WaitForOneFrame;
        }
    }

    IEnumerator<float> BlueWeightRamp()
    {
        yield return Timing.WaitForSeconds(20);
        // Blue rises from 0 to 1 between 20 s and 80 s, then falls to 0.2 by about 140 s and is
        // held there.
        float startTime = Time.time;
        while (EWFD.BlueWeight < 1)
        {
            float RampUpSeconds = 60f;
            float progressThroughRamp = Mathf.InverseLerp(startTime, startTime + RampUpSeconds, Time.time);
            EWFD.BlueWeight = Mathf.Lerp(0, 1, progressThroughRamp);
            yield return Timing.WaitForOneFrame;
        }
        startTime = Time.time;
        while (EWFD.BlueWeight > 0.2)
        {
            float RampDownSeconds = 60f;
            float progressThroughRamp = Mathf.InverseLerp(startTime, startTime + RampDownSeconds, Time.time);
            EWFD.BlueWeight = Mathf.Lerp(1, 0.2f, progressThroughRamp);
            yield return Timing.WaitForOneFrame;
        }
    }

    IEnumerator<float> YellowWeightRamp()
    {
        yield return Timing.WaitForSeconds(40);
        // Yellow rises slowly from 40 s to 180 s, then falls to 0.2 by about 240 s.
        float startTime = Time.time;
        while (EWFD.YellowWeight < 1)
        {
            float RampUpSeconds = 140f;
            float progressThroughRamp = Mathf.InverseLerp(startTime, startTime + RampUpSeconds, Time.time);
            EWFD.YellowWeight = Mathf.Lerp(0, 1, progressThroughRamp);
            yield return Timing.WaitForOneFrame;
        }
        startTime = Time.time;
        while (EWFD.YellowWeight > 0.2)
        {
            float RampDownSeconds = 60f;
            float progressThroughRamp = Mathf.InverseLerp(startTime, startTime + RampDownSeconds, Time.time);
            EWFD.YellowWeight = Mathf.Lerp(1, 0.2f, progressThroughRamp);
            yield return Timing.WaitForOneFrame;
        }
    }

    /// <summary>
    /// Red rises from 0 at 80 s to 1 at 260 s and stays there. When it starts, purple is about
    /// 0.17, blue 1 and yellow about 0.29, so RollForType picks purple roughly 11% of the time.
    /// </summary>
    IEnumerator<float> RedWeightRamp()
    {
        yield return Timing.WaitForSeconds(80);
        float startTime = Time.time;
        while (EWFD.RedWeight < 1)
        {
            float RampUpSeconds = 180f;
            float progressThroughRamp = Mathf.InverseLerp(startTime, startTime + RampUpSeconds, Time.time);
            EWFD.RedWeight = Mathf.Lerp(0, 1, progressThroughRamp);
            yield return Timing.WaitForOneFrame;
        }
    }
}
