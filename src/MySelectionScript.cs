/*
 * A vehicle picker without ads or buying: NextButton and PreviousButton change which child of
 * Container is visible, and Next saves the index under Auto and loads episode selection.
 * Buy_Or_NotBough reads the same Cost and ownership keys as the garage.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MySelectionScript : MonoBehaviour
{
    public Text AutoPrice;

    private int index;

    public GameObject Container;
    public Button _Next;
    public GameObject _Buy;

    private void Start()
    {
        // Stores the starting index 0 under Select.
        PlayerPrefs.SetInt("Select", index);
    }

    public void NextButton()
    {
        if (index < Container.transform.childCount - 1)
        {
            if (index > -1)
                Container.transform.GetChild(index).gameObject.SetActive(false);
            index++;
            Container.transform.GetChild(index).gameObject.SetActive(true);
        }
    }

    public void PreviousButton()
    {
        Debug.Log("test");
        if (index >= 1)
        {
            if (index < Container.transform.childCount)
                Container.transform.GetChild(index).gameObject.SetActive(false);
            index--;
            Container.transform.GetChild(index).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// GameManager.Start activates the _Limos child with this index.
    /// </summary>
    public void Next()
    {
        PlayerPrefs.SetInt("Auto", index);
        StartCoroutine("Load_Next");
    }

    private IEnumerator Load_Next()
    {
        AsyncOperation asyn = SceneManager.LoadSceneAsync("EpisodeSelection");
        yield return asyn;
    }

    /// <summary>
    /// Only enables _Next for an owned vehicle; it never disables it or hides _Buy.
    /// </summary>
    public void Buy_Or_NotBough()
    {
        AutoPrice.text = PlayerPrefs.GetInt("Cost" + (Container.transform.GetChild(index).name.ToString())).ToString();
        if (PlayerPrefs.GetInt(Container.transform.GetChild(index).name.ToString() + index.ToString()) == 1)
        {
            _Next.interactable = true;
        }
    }
}
