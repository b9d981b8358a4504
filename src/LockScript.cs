using UnityEngine;
using UnityEngine.UI;

public class LockScript : MonoBehaviour {

    public Button PlayMode2;
    public Button PlayMode3;

    public GameObject TextMode2;
    public GameObject TextMode3;

    // Use this for initialization
    void Start ()
    {
		// Mode 2 unlocks at 5 completed missions of either kind and mode 3 at 15. The counters
		// start at 1, so 5 completed missions read 6.
		if(PlayerPrefs.GetInt("HitsMissionsCompleted") >= 6 || PlayerPrefs.GetInt("DriveMissionsCompleted") >= 6)
        {
            PlayMode2.interactable = true;  
            TextMode2.SetActive(false);
        }
        else
        {
            PlayMode2.interactable = false;
            TextMode2.SetActive(true);
        }

        if (PlayerPrefs.GetInt("HitsMissionsCompleted") >= 16 || PlayerPrefs.GetInt("DriveMissionsCompleted") >= 16)
        {
            PlayMode3.interactable = true;
            TextMode3.SetActive(false);
        }
        else
        {
            PlayMode3.interactable = false;
            TextMode3.SetActive(true);
        }

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
