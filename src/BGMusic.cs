/*
 * Keeps one background music object alive across scene loads and sets its AudioSource on or off
 * from the "Music" preference, where the default of 1 means on. Toggle flips that preference and
 * starts or stops playback to match. After each level load it looks up an AudioListener, and
 * Update then copies that listener's position every frame. Until the first level load, cam stays
 * null and the object does not move.
 */
using UnityEngine;

public class BGMusic : MonoBehaviour
{

    Transform cam;

    // Use this for initialization
    void Start ()
    {
        DontDestroyOnLoad(gameObject);
        if (PlayerPrefs.GetInt("Music", 1) == 0)
            transform.GetComponent<AudioSource>().enabled = false;
        else
            transform.GetComponent<AudioSource>().enabled = true;
	}

    void Update()
    {
        if (cam)
            transform.position = cam.position;
    }

    public bool Toggle()
    {
        // Returns the new state: true when music was off and is now playing, false when it has
        // just been stopped.
        if (PlayerPrefs.GetInt("Music", 1) == 0)
        {
            PlayerPrefs.SetInt("Music", 1);
            transform.GetComponent<AudioSource>().enabled = true;
            transform.GetComponent<AudioSource>().Play();
            return true;
        }
        else
        {
            PlayerPrefs.SetInt("Music", 0);
            transform.GetComponent<AudioSource>().enabled = false;
            transform.GetComponent<AudioSource>().Stop();
            return false;
        }
    }

    void OnLevelWasLoaded()
    {
        if (FindObjectOfType<AudioListener>())
        {
            cam = FindObjectOfType<AudioListener>().transform;
        }
    }
}
