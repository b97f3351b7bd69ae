/*
 * Runs the vehicle shop. _Container holds one child per vehicle and index is the one shown; N and
 * P step through them, while Bought_Or_Not_Check switches between showing the price with a Buy
 * button and enabling the Next button. Prices are saved under Cost plus the child name, and
 * ownership under the child name plus its index, both in PlayerPrefs next to TotalEarning. Next
 * saves the index under Auto so GameManager activates that vehicle, and Update shows one
 * Chartboost interstitial once it is cached.
 */
using ChartboostSDK;
using GoogleMobileAds.Api;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Garage_Manager : MonoBehaviour
{
    private InterstitialAd interstitial;

    public GameObject cameraclose, _Loading;
    private int index;
    public GameObject _Buy, _Next;
    public Text _TotalEarning;
    public Text _Curent_Auto_Price;
    public GameObject _Container;
    public GameObject _Specs;
    public Material _BusBodyMat, _Mat1, _Mat2, _Mat3;
    public bool adbool = true;

    // Use this for initialization
    private void Start()
    {
        adbool = true;
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        Chartboost.cacheInterstitial(CBLocation.Default);
        // Set on every start; under the name-plus-index ownership key, it marks index 0 owned if
        // child 0 is named AutoMobile0.
        PlayerPrefs.SetInt("AutoMobile00", 1);

        // index is still 0, so Auto points at the first vehicle until Next saves a choice.
        PlayerPrefs.SetInt("Auto", index);

        _TotalEarning.text = PlayerPrefs.GetInt("TotalEarning").ToString();

        // First run only: each child from index 1 gets 3000 added to its saved cost, so a child
        // named Bus goes from 0 to 3000 under CostBus. Child 0 keeps its saved cost.
        if (PlayerPrefs.GetInt("StartedFirstTime") == 0)
        {
            PlayerPrefs.SetInt("StartedFirstTime", 1);
            for (int i = 1; i < _Container.transform.childCount; i++)
            {
                PlayerPrefs.SetInt("Cost" + (_Container.transform.GetChild(i).name.ToString()), PlayerPrefs.GetInt("Cost" + (_Container.transform.GetChild(i).name.ToString())) + 3000);
                Debug.Log(PlayerPrefs.GetInt("Cost" + (_Container.transform.GetChild(i).name.ToString())));
            }
        }

        Bought_Or_Not_Check();
    }

    private void OnDestroy()
    {
        interstitial.Destroy();
    }

    // Update is called once per frame
    private void Update()
    {
        // Stays true until a Chartboost interstitial is cached and shown, so Update polls every
        // frame and shows it once.
        if (adbool)
        {
            if (Chartboost.hasInterstitial(CBLocation.Default))
            {
                Chartboost.showInterstitial(CBLocation.Default);
                adbool = false;
            }
        }
    }

    public void WatchThis()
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

        // The 500 reward is granted whether or not an ad was actually shown.
        PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + 500);
        _TotalEarning.text = PlayerPrefs.GetInt("TotalEarning").ToString();
    }

    public void N()
    {
        // Stops at the last child, and hides the current vehicle before showing the next so the
        // previous one does not stay visible.
        if (index < _Container.transform.childCount - 1)
        {
            if (index > -1)
            {
                _Container.transform.GetChild(index).gameObject.SetActive(false);
            }
            index++;
            _Container.transform.GetChild(index).gameObject.SetActive(true);
            Bought_Or_Not_Check();
        }
    }

    public void P()
    {
        if (index >= 1)
        {
            if (index < _Container.transform.childCount)
            {
                _Container.transform.GetChild(index).gameObject.SetActive(false);
            }
            index--;
            _Container.transform.GetChild(index).gameObject.SetActive(true);
            Bought_Or_Not_Check();
        }
    }

    public void Back()
    {
        _Loading.SetActive(true);
        cameraclose.SetActive(false);
        StartCoroutine("Load_Back_Menu");
    }

    private IEnumerator Load_Back_Menu()
    {
        AsyncOperation asyn = SceneManager.LoadSceneAsync("Menu");
        yield return asyn;
    }

    public void Next()
    {
        _Loading.SetActive(true);
        cameraclose.SetActive(false);
        PlayerPrefs.SetInt("Auto", index);
        StartCoroutine("Load_Next");
    }

    private IEnumerator Load_Next()
    {
        AsyncOperation asyn = SceneManager.LoadSceneAsync("EpisodeSelection");
        yield return asyn;
    }

    public void Bought_Or_Not_Check()
    {
        // The cost key is Cost plus the child name and the ownership key is the name plus the
        // index, so child Limo at index 2 reads CostLimo and Limo2.
        _Curent_Auto_Price.text = PlayerPrefs.GetInt("Cost" + (_Container.transform.GetChild(index).name.ToString())).ToString();

        if (PlayerPrefs.GetInt(_Container.transform.GetChild(index).name.ToString() + index.ToString()) == 1)
        {
            _Next.GetComponent<Button>().interactable = true;
            _Curent_Auto_Price.text = string.Empty;
            _Buy.SetActive(false);
        }
        else
        {
            _Next.GetComponent<Button>().interactable = false;
            _Buy.SetActive(true);
        }
    }

    public void _Buy_Auto()
    {
        // With too little money nothing happens. Otherwise, for example, 3500 minus a 3000 cost
        // leaves 500, and the vehicle is saved as owned.
        if (PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("Cost" + (_Container.transform.GetChild(index).name.ToString())))
        {
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("Cost" + (_Container.transform.GetChild(index).name.ToString())));
            _TotalEarning.text = PlayerPrefs.GetInt("TotalEarning").ToString();
            _TotalEarning.transform.GetComponent<Animation>().CrossFade("Blinko");
            PlayerPrefs.SetInt(_Container.transform.GetChild(index).name.ToString() + index.ToString(), 1);
            _Curent_Auto_Price.text = string.Empty;
            _Buy.SetActive(false);
            _Next.GetComponent<Button>().interactable = true;
        }
    }
}
