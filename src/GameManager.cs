/*
 * Runs one driving episode. Start loads ads, activates the vehicle saved under the Auto key at a
 * random spawn point, and reveals a random pickup stop for the LookTar pointer to aim at.
 * ParkingManager later calls Set_Drop_Stop to retarget the pointer. The pause, continue, restart
 * and menu buttons share the global time scale and the pausemenu flag.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public bool adbool;
    private InterstitialAd interstitial;
    public GameObject _Pickup_Stops, _Drop_Stops;
    private int _Station_Pickup_Flag, _Station_Drop_Flag;
    public GameObject _Pause_Screen;
    public GameObject Loading;
    public TimeScript StopTime;
    /// <summary>
    /// Clears the pause flag so that a value left by a restart does not carry into the new episode.
    /// </summary>
    private void Awake()
    {
        PlayerPrefs.SetInt("pausemenu", 0);
    }
	public GameObject _Limos;

    private int location;

    // Use this for initialization
    private void Start()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        _Limos.transform.GetChild(PlayerPrefs.GetInt("Auto")).gameObject.SetActive(true);
        StopTime = FindObjectOfType<TimeScript>();
        PlayerPrefs.SetString("GameOver", string.Empty);
        PlayerPrefs.SetFloat("race", 0);
        // Integer Random.Range excludes the maximum, so the spawn point is child 3 to 7 of _Limos.
        location = UnityEngine.Random.Range(3, 8);
		_Limos.transform.GetChild(PlayerPrefs.GetInt("Auto")).transform.position = _Limos.transform.GetChild(location).transform.position;
		_Limos.transform.GetChild(PlayerPrefs.GetInt("Auto")).transform.rotation = _Limos.transform.GetChild(location).transform.rotation;
        UnityEngine.Random.seed = UnityEngine.Random.Range(15, 255);
        // Draws pickup stop 0 to 9, and that stop's fourth child becomes the pointer target.
        _Station_Pickup_Flag = UnityEngine.Random.Range(0, 10);
        _Pickup_Stops.transform.GetChild(_Station_Pickup_Flag).gameObject.SetActive(true);
        FindObjectOfType<LookTar>()._Tar = _Pickup_Stops.transform.GetChild(_Station_Pickup_Flag).transform.GetChild(3).transform;
    }

    private void OnDestroy()
    {
        interstitial.Destroy();
    }

    public void Set_Drop_Stop()
    {
        UnityEngine.Random.seed = UnityEngine.Random.Range(15, 255);
        // Only drop stops 0 and 1 can be drawn, and the pointer aims at the chosen stop's sixth
        // child.
        _Station_Drop_Flag = UnityEngine.Random.Range(0, 2);
        _Drop_Stops.transform.GetChild(_Station_Drop_Flag).gameObject.SetActive(true);
        FindObjectOfType<LookTar>()._Tar = _Drop_Stops.transform.GetChild(_Station_Drop_Flag).transform.GetChild(5).transform;
    }

    public void _Pause()
    {
        adbool = true;
        // Tries the Unity ad first and the AdMob interstitial as fallback; if neither is ready,
        // the game still pauses.
        if (adbool) {if (Advertisement.IsReady()) {Advertisement.Show(); adbool = false; } else if (interstitial.IsLoaded()) { interstitial.Show(); adbool = false; } }
        _Pause_Screen.SetActive(true);
        Time.timeScale = 0f;
        PlayerPrefs.SetInt("pausemenu", 1);
    }

    public void _Continue()
    {
		adbool = false;
        Time.timeScale = 1f;
        PlayerPrefs.SetInt("pausemenu", 0);
        _Pause_Screen.SetActive(false);
    }

    public void _Restart()
    {
        // Time scale persists across scene loads, so it is reset to 1 here or the reloaded episode
        // would start frozen.
        Time.timeScale = 1f;
        PlayerPrefs.SetInt("pausemenu", 1);
        Loading.SetActive(true);
        StartCoroutine("Load_Restart");
    }

    public void _Menu()
    {
        Time.timeScale = 1f;
        Loading.SetActive(true);
        StartCoroutine("Load_Menu");
    }

    private IEnumerator Load_Menu()
    {
        AsyncOperation asyn = SceneManager.LoadSceneAsync("Menu");
        yield return asyn;
    }

    private IEnumerator Load_Restart()
    {
        AsyncOperation asyn = SceneManager.LoadSceneAsync("Episode1");
        yield return asyn;
    }
}
