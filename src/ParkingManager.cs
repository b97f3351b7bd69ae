/*
 * Handles a pickup or drop stop, chosen by the object's name, Parking or ParkingDrop. When a
 * collider tagged Underside enters, it freezes the vehicle, hides the driving controls, map and
 * traffic, moves CAR to a stop marker and plays the door animation. Five seconds later Auto_Resume
 * pays 500, restores control and asks GameManager for a drop stop. A drop also runs timed
 * coroutines that end the episode as MissionCompleted after nine seconds. Many objects are found
 * by sibling index or tag, so the order of the scene hierarchy matters.
 */
using System.Collections;
using UnityEngine;

public class ParkingManager : MonoBehaviour
{
    private Transform[] people;

    private bool _Move_People;

    private int j;

    private GameObject vcol;

    private GameObject Control;

    public GameObject Hud;

    public GameObject Map;

    public GameObject AP;

    public GameObject Steer;

    private Rigidbody rig_Body;

    public GameObject Traffic;

    public GameObject Door_Anim;

    private GameObject Stair;

    private bool pickup_check;

    private bool drope_check;

    private GameObject CAR;

    private TimeScript TimeIncrement;
    private float t = 50f;

    // Use this for initialization
    private void Start()
    {
        // Steer, Door_Anim and AP are public fields but are overwritten here by tag lookups.
        Stair = GameObject.FindGameObjectWithTag("Stair");
        Steer = GameObject.FindGameObjectWithTag("Steer");
        Door_Anim = GameObject.FindGameObjectWithTag("OpnClose");
        AP = GameObject.FindGameObjectWithTag("AP");
        Control = GameObject.FindGameObjectWithTag("control");
        TimeIncrement = FindObjectOfType<TimeScript>();
        PlayerPrefs.SetInt("Earning", 500);
        CAR = GameObject.FindGameObjectWithTag("CAR");
        j = 1;
    }

    // Update is called once per frame
    private void Update()
    {
        if (pickup_check)
        {
            // Moves sibling 2, the one activated on arrival, forward one unit per second of scaled
            // time while a stop is in progress.
            transform.parent.GetChild(2).transform.Translate(Vector3.forward * Time.deltaTime);
        }
        if (drope_check)
        {
            transform.parent.GetChild(2).transform.Translate(Vector3.forward * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<Collider>().tag == "Underside")
        {
            vcol = col.gameObject;
            // Disables this trigger so a second contact cannot restart the sequence.
            GetComponent<BoxCollider>().enabled = false;
            PlayerPrefs.SetFloat("race", 0f);
            // The Underside collider sits two levels below the vehicle's Rigidbody, and making it
            // kinematic holds the vehicle still during the stop.
            vcol.transform.parent.parent.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            transform.parent.GetChild(1).gameObject.SetActive(false);
            transform.parent.GetChild(2).gameObject.SetActive(true);
            Door_Anim.transform.GetComponent<Animation>().Play();
            // Child 2 of CAR is switched on and then straight off here, and Collider_Close
            // switches it back on after three seconds.
            CAR.transform.GetChild(2).gameObject.SetActive(true);
            CAR.transform.GetChild(7).gameObject.SetActive(false);
            CAR.transform.GetChild(8).gameObject.SetActive(true);
            CAR.transform.GetChild(2).gameObject.SetActive(false);
            Hud.transform.GetChild(1).gameObject.SetActive(true);
            CAR.transform.position = transform.parent.GetChild(5).transform.position;
            CAR.transform.rotation = transform.parent.GetChild(5).transform.rotation;
            rig_Body = col.transform.parent.parent.gameObject.GetComponent<Rigidbody>();
            transform.parent.GetChild(0).gameObject.SetActive(true);
            Control.gameObject.SetActive(false);
            Steer.gameObject.SetActive(false);
            Map.gameObject.SetActive(false);
            Traffic.gameObject.SetActive(false);
            Hud.transform.GetChild(1).gameObject.SetActive(true);
            StartCoroutine("Collider_Close");
            // Auto_Resume relies on the vcol and rig_Body values saved above.
            Invoke("Auto_Resume", 5f);
            // Checked by exact object name; any other name gets the shared steps but neither
            // branch.
            if (name == "ParkingDrop")
            {
                drope_check = true;
                StartCoroutine("Stair_Hide");
                StartCoroutine("Anim_play");
                StartCoroutine("Complete");
                transform.parent.GetChild(0).gameObject.SetActive(true);
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            else if (name == "Parking")
            {
                pickup_check = true;
                // Adds 80 to the TimeScript time field at each pickup.
                TimeIncrement.time += 80f;
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            _Move_People = true;
        }

        // Passengers tagged People that touch the stop are hidden.
        if (col.tag == "People")
            col.gameObject.SetActive(false);
    }

    private void Auto_Resume()
    {
        Control.gameObject.SetActive(true);
        // Runs after both kinds of stop, so a pickup and a drop together add 1000 to TotalEarning
        // while Earning stays 500.
        PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + 500);
        PlayerPrefs.SetInt("Earning", 500);
        rig_Body.isKinematic = false;
        transform.parent.GetChild(2).gameObject.SetActive(false);
        vcol.transform.parent.parent.GetChild(7).gameObject.SetActive(true);
        transform.parent.GetChild(1).gameObject.SetActive(false);
        vcol.transform.parent.parent.GetChild(8).gameObject.SetActive(false);
        vcol.transform.parent.parent.GetChild(6).gameObject.SetActive(true);
        Hud.transform.GetChild(1).gameObject.SetActive(false);
        transform.parent.GetChild(0).gameObject.SetActive(false);
        transform.parent.GetChild(1).gameObject.SetActive(false);
        Steer.gameObject.SetActive(true);
        // After a drop, this also draws a drop stop again during the four seconds before Complete
        // loads GameOver.
        FindObjectOfType<GameManager>().GetComponent<GameManager>().Set_Drop_Stop();
		Map.gameObject.SetActive(true);
        Traffic.gameObject.SetActive(true);
        pickup_check = false;
    }

    private IEnumerator Stair_Hide()
    {
        // Sibling 9 is hidden five seconds after a drop, at the same moment Anim_play runs.
        yield return new WaitForSeconds(5f);
        transform.parent.GetChild(9).gameObject.SetActive(false);
        StopCoroutine("Stair_Hide");
    }

    private IEnumerator Collider_Close()
    {
        yield return new WaitForSeconds(3f);
        CAR.transform.GetChild(2).gameObject.SetActive(true);
        StopCoroutine("Collider_Close");
    }

    private IEnumerator Anim_play()
    {
        yield return new WaitForSeconds(5f);
        Stair.transform.GetChild(0).gameObject.SetActive(false);
        transform.parent.GetChild(7).gameObject.SetActive(true);
        Hud.transform.gameObject.SetActive(false);
        Steer.gameObject.SetActive(false);
        Map.gameObject.SetActive(false);
        AP.transform.GetComponent<Animation>().Play();
        StopCoroutine("Anim_play");
    }

    private IEnumerator Complete()
    {
        // Fires nine seconds after arrival; the GameOver scene reads the result string set next.
        yield return new WaitForSeconds(9f);
        PlayerPrefs.SetString("GameOver", "MissionCompleted");
        Application.LoadLevelAsync("GameOver");
        StopCoroutine("Complete");
    }
}
