using UnityEngine;

/// <summary>
/// Episode countdown; ParkingManager adds 80 at a pickup. Reaching zero ends the run as a crash,
/// the way LimitOut does.
/// </summary>
public class TimeScript : MonoBehaviour
{
    public float time = 60f;

    // Update is called once per frame
    private void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0f)
        {
            time = 0f;
            // Ends the run once; the GameOver scene loads after this frame.
            enabled = false;
            PlayerPrefs.SetString("GameOver", "Crashed");
            Application.LoadLevelAsync("GameOver");
        }
    }
}
