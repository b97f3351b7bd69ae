/*
 * Runs the episode selection screen. It enables one button per unlocked episode and shows an AdMob
 * interstitial once loaded. On a click it stores the chosen episode number under CurrentEpisode,
 * then loads the shared Episode1 scene.
 */
using GoogleMobileAds.Api;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectionManager : MonoBehaviour
{
    private InterstitialAd interstitial;

    public GameObject _Loading, _Episode_Container;
    public bool adbool = true;

    private void Start()
    {
        adbool = true;
        interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        // A fresh save reads 0, so episode 1 is opened.
        if (PlayerPrefs.GetInt("UnlockedEpisodes") == 0)
            PlayerPrefs.SetInt("UnlockedEpisodes", 1);
        Set_Episodes_Interactable();
    }

    private void OnDestroy()
    {
        interstitial.Destroy();
    }

    // Update is called once per frame
    private void Update()
    {
        if (adbool)
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                adbool = false;
            }
        }
    }

    public void Set_Episodes_Interactable()
    {
        // Enables the first UnlockedEpisodes children, so the container needs at least that many
        // buttons.
        for (int i = 0; i < PlayerPrefs.GetInt("UnlockedEpisodes"); i++)
        {
            _Episode_Container.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }
    }

    public void Back()
    {
        _Loading.SetActive(true);
        StartCoroutine("Load_Garage");
    }

    public void Load_Episode_Clicked(string Episode_Name)
    {
        _Loading.SetActive(true);
        // Matches by the digits in the name, and the last match wins: Episode12 contains 1, 2 and
        // 12, so CurrentEpisode ends as 12 when there are at least 12 children.
        for (int i = 1; i <= _Episode_Container.transform.childCount; i++)
        {
            if (Episode_Name.Contains(i.ToString()))
            {
                PlayerPrefs.SetInt("CurrentEpisode", i);
            }
        }
        StartCoroutine("Load_Episode");
    }

    private IEnumerator Load_Episode()
    {
        AsyncOperation asyn = SceneManager.LoadSceneAsync("Episode1");
        yield return asyn;
    }

    private IEnumerator Load_Garage()
    {
        AsyncOperation asyn = SceneManager.LoadSceneAsync("Garage");
        yield return asyn;
    }
}
