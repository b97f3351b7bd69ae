/*
 * Runs the main menu. It loads an AdMob interstitial that Update shows once it is ready, caches a
 * Chartboost interstitial, and handles the play, link, privacy and quit buttons.
 */
using ChartboostSDK;
using GoogleMobileAds.Api;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    private InterstitialAd interstitial;

    public GameObject _Loading;
    public bool adbool = true;

    // Use this for initialization
    private void Start()
    {
        adbool = true;
        interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);

        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    private void OnDestroy()
    {
        interstitial.Destroy();
    }

    // Update is called once per frame
    private void Update()
    {
        // adbool becomes false after the first show, so the ad appears once per visit to the menu.
        if (adbool)
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                adbool = false;
            }
        }
    }

    public void Play_Button()
    {
        _Loading.SetActive(true);
        // Play leads to the garage, not straight to an episode.
        StartCoroutine("Load_Garage");
    }

    private IEnumerator Load_Garage()
    {
        AsyncOperation asyn = SceneManager.LoadSceneAsync("Garage");
        yield return asyn;
    }

    public void More_Games_Button()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
    }

    public void Privacy()
    {
        Application.OpenURL("http://studio-privacy.example/");
    }

    public void Game_Quit()
    {
        Application.Quit();
    }
}
