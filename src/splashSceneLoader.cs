/*
 * Fades a black panel to transparent, waits SecondsToShowBELLERIX, fades it back to opaque, and
 * only then lets a scene loaded in the background activate. Start launches the loader, the fade
 * chain and, when allowed, a key poller together; they share two flags rather than calling each
 * other. FadeToBlack sets animationIsDone once fully opaque, and the poller sets
 * skipHasBeenRequested on any key, so either one releases the waiting loader.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MEC; // using More Effective Coroutines

public class splashSceneLoader : MonoBehaviour {
    [SerializeField] Image blackPanel;  //The test black panel

    [SerializeField] float FadeInSpeed;
    [SerializeField] float FadeOutSpeed;

    [SerializeField] float SecondsToShowBELLERIX;

    [SerializeField] string SceneToLoad;

    [SerializeField] bool allowSkipRequest;
    [SerializeField] bool skipHasBeenRequested;
    bool animationIsDone;

    // Use this for initialization
    void Start () {
        // Clears any value set in the inspector, so only a key press can skip.
        skipHasBeenRequested = false;
        if (allowSkipRequest)
            Timing.RunCoroutine (pollSkipRequest ());
        Timing.RunCoroutine (aSyncer (SceneToLoad));
        Timing.RunCoroutine (FadeFromBlack ());
    }

    IEnumerator<float> pollSkipRequest () {

        while (true) {
            if (Input.anyKey)
                skipHasBeenRequested = true;
            yield return Timing.WaitForOneFrame;
        }
    }

    IEnumerator<float> aSyncer (string newScene) {
        var sceneLoadingOperation = SceneManager.LoadSceneAsync (newScene);
        // Keeps the loaded scene from activating until the loop below ends.
        sceneLoadingOperation.allowSceneActivation = false;
        while (!animationIsDone && !skipHasBeenRequested)
            yield return Timing.WaitForOneFrame;
        sceneLoadingOperation.allowSceneActivation = true;
    }

    IEnumerator<float> FadeFromBlack () {
        animationIsDone = false;
        Color c = blackPanel.color;
        // The clamp makes alpha land exactly on 0 so this comparison ends, e.g. 0.1 minus 0.3
        // becomes 0.
        while (c.a != 0.0f) {
            float tempA = c.a;
            tempA -= FadeInSpeed * Time.deltaTime;
            if (tempA < 0.0f)
                tempA = 0.0f;
            c.a = tempA;
            blackPanel.color = c;
            yield return Timing.WaitForOneFrame;
        }
        yield return Timing.WaitForSeconds (SecondsToShowBELLERIX);
        Timing.RunCoroutine (FadeToBlack ());
    }

    IEnumerator<float> FadeToBlack () {
        Color c = blackPanel.color;
        while (c.a != 1.0f) {
            float tempA = c.a;
            tempA += FadeOutSpeed * Time.deltaTime;
            if (tempA > 1.0f)
                tempA = 1.0f;
            c.a = tempA;
            blackPanel.color = c;
            yield return Timing.WaitForOneFrame;
        }
        // Lets aSyncer activate the scene.
        animationIsDone = true;
    }

}
