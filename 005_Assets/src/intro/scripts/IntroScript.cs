/*
 * Plays the startup sequence: it resets time scaling, then after 1 s turns the camera background
 * black and fades in the company logo for the sound's length plus 0.4 s. If the tutorial is not
 * done, a full-screen movie plays first. The scene then changes to MainMenu or Tutorial depending
 * on tutorial progress, either when the coroutine ends or when SkipIntro is called.
 */
using System.Collections;
using UnityEngine;
using Obravel.Logger;

public class IntroScript : MonoBehaviour
{
    private const float introSoundPause = 0.4f;
    private const float termsDelay = 1.6f;

    public UITexture logo;
    public UITexture logoTroopers;
    public Camera mainCamera;

    // Use this for initialization
    void Start()
    {
        Log.i("Tutorial {0}", AccountState.Progress.Tutorial);

        // Unpauses and resets scale and mode so the coroutine's WaitForSeconds calls run at normal
        // speed.
        TimeScaleManager.Pause(false);
        TimeScaleManager.SetScale(1.0f);
        TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;

        StartCoroutine(IntroAnimation());
    }

    IEnumerator LogoObravel()
    {
		logo.gameObject.SetActive(true);
		var logoTween = logo.GetComponent<TweenAlpha>();

	    GetComponent<SoundEffects>().PlaySFX("ObravelSFX");
	    logoTween.delay = 0;
	    logoTween.Reset();
		// The fade spans the sound plus a pause, e.g. a 2.0 s sound gives a 2.4 s fade, and the
		// coroutine waits that long.
		logoTween.duration = GetComponent<SoundEffects>().SFXLength("ObravelSFX") + introSoundPause;
        logoTween.Play(true);

		yield return new WaitForSeconds(logoTween.duration);
		logo.gameObject.SetActive(false);
	}

	IEnumerator LogoTroopers()
	{
		logoTroopers.gameObject.SetActive(true);
		var logoTween = logoTroopers.GetComponent<TweenAlpha>();
		logoTween.delay = 0;
		logoTween.Reset();

		// Waits for the tween's configured duration, then hides the texture.
		yield return new WaitForSeconds(logoTween.duration);
		logoTroopers.gameObject.SetActive(false);
	}

    IEnumerator IntroAnimation()
    {
		yield return new WaitForSeconds(1f);
		mainCamera.backgroundColor = Color.black;
		yield return StartCoroutine (LogoObravel ());


        if (!AccountState.Progress.Tutorial)
        {
            float currentTime = Time.timeSinceLevelLoad;
            // Records the offset between real time and level time before the movie call.
            float timeDifference = Time.realtimeSinceStartup - currentTime;

            Handheld.PlayFullScreenMovie("treiler_640_480.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);

            currentTime = Time.timeSinceLevelLoad + timeDifference;
            // If the two clocks still agree within 0.3 s, the coroutine waits frame by frame for
            // up to 100 frames and stops as soon as they drift apart.
            if (Mathf.Abs(currentTime - Time.realtimeSinceStartup) < 0.3f)
            {
                for (int i = 0; i < 100; i++)
                {
                    currentTime = Time.timeSinceLevelLoad + timeDifference;
                    if (Mathf.Abs(currentTime - Time.realtimeSinceStartup) < 0.3f)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    else break;
                }
            }
        }

        ExitScene();
    }

    public void SkipIntro()
    {
        ExitScene();
    }

    private void ExitScene()
    {
        // Stopping coroutines first ensures a skip during the animation does not lead to a second
        // scene load.
        StopAllCoroutines();
        // Players who have completed the tutorial go to the main menu; everyone else goes to the
        // tutorial.
        if (AccountState.Progress.Tutorial)
        {
            SceneLoader.LoadScene("MainMenu", true);
        }
        else
        {
            SceneLoader.LoadScene("Tutorial", true);
        }
    }
}
