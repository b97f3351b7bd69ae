using UnityEngine;

/// <summary>
/// Arrow that turns every frame toward _Tar, which GameManager sets to the current stop.
/// </summary>
public class LookTar : MonoBehaviour
{
    public Transform _Tar;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        transform.LookAt(_Tar);
    }
}
