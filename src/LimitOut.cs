/*
 * Ends the run as a crash when a collider tagged Underside enters this trigger.
 */
using UnityEngine;

public class LimitOut : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<Collider>().tag == "Underside")
        {
            PlayerPrefs.SetString("GameOver", "Crashed");
            Application.LoadLevelAsync("GameOver");
        }
    }
}
