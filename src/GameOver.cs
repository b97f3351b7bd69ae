/*
 * Shows the result of the last episode, read from the GameOver key that LimitOut or ParkingManager
 * sets. A completed run plays an ad, shows the success panel and may unlock the next episode. A
 * crash plays an ad and shows the failure panel with zero earning. Earnings are read from saved
 * values, and the buttons reload the episode scene, advance CurrentEpisode or return to the menu.
 */
using GoogleMobileAds.Api;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    private InterstitialAd interstitial;

    public GameObject Loading;
    public Button Next;
    public Text _Total_Earning;
    public Text Earning;
    public GameObject _Episode_Completed, _Episode_Failed;
    public bool adbool = true;

    private void Awake()
    {
    }

    void Start()
    {
        adbool = true;
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        // A result other than these two strings shows neither panel and plays no ad.
        if (PlayerPrefs.GetString("GameOver") == "MissionCompleted")
        {
            adbool = true;
            if (adbool)
            {
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                    adbool = false;
                }
                else if (interstitial.IsLoaded())
                {
                    interstitial.Show();
                    adbool = false;
                }
            }

            _Episode_Completed.SetActive(true);
            // Unlocks only when the player has finished the highest unlocked episode, capped at
            // 20. For example, unlocked 3 and current 3 becomes 4, while replaying episode 2
            // changes nothing.
            if (PlayerPrefs.GetInt("UnlockedEpisodes") == PlayerPrefs.GetInt("CurrentEpisode") && PlayerPrefs.GetInt("UnlockedEpisodes") < 20)
            {
                PlayerPrefs.SetInt("UnlockedEpisodes", PlayerPrefs.GetInt("UnlockedEpisodes") + 1);
                Next.GetComponent<Button>().interactable = true;
            }
        }
        else if (PlayerPrefs.GetString("GameOver") == "Crashed")
        {
            adbool = true;
            if (adbool)
            {
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                    adbool = false;
                }
                else if (interstitial.IsLoaded())
                {
                    interstitial.Show();
                    adbool = false;
                }
            }
            _Episode_Failed.SetActive(true);
            Earning.text = "0";
        }
        // Also enables Next when a replayed episode already has a later one unlocked, for example
        // unlocked 4 and current 2.
        if (PlayerPrefs.GetInt("UnlockedEpisodes") > PlayerPrefs.GetInt("CurrentEpisode"))
        {
            Next.GetComponent<Button>().interactable = true;
        }
        _Total_Earning.text = PlayerPrefs.GetInt("TotalEarning").ToString();
        if (PlayerPrefs.GetString("GameOver") != "Crashed")
            Earning.text = PlayerPrefs.GetInt("Earning").ToString();
        // Both branches add one, so the counter grows by one per visit whatever its remainder.
        if (PlayerPrefs.GetInt("unityAd") % 3 == 0)
        {
            PlayerPrefs.SetInt("unityAd", PlayerPrefs.GetInt("unityAd") + 1);
        }
        else
        {
            PlayerPrefs.SetInt("unityAd", PlayerPrefs.GetInt("unityAd") + 1);
        }
    }

    private void OnDestroy()
    {
        interstitial.Destroy();
    }

    public void Menu()
    {
        Loading.SetActive(true);
        StartCoroutine("Load_Menu");
    }

    public void Restart()
    {
        Loading.SetActive(true);
        StartCoroutine("Load_Episode1");
    }

    public void _Next_Episode()
    {
        Loading.SetActive(true);
        // Every episode uses the Episode1 scene, and the episode number is passed through the
        // CurrentEpisode key.
        PlayerPrefs.SetInt("CurrentEpisode", PlayerPrefs.GetInt("CurrentEpisode") + 1);
        StartCoroutine("Load_Episode1");
    }

    private IEnumerator Load_Episode1()
    {
        // The coroutine only yields one frame; the load started here continues on its own.
        Application.LoadLevelAsync("Episode1");
        yield return true;
    }

    private IEnumerator Load_Menu()
    {
        Application.LoadLevelAsync("Menu");
        yield return true;
    }
}
