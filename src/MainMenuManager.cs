/*
 * Drives the main menu. Start syncs the sound, mission and control button sprites with
 * PlayerPrefs, keeps the screen awake, restores normal time and writes default car stats once.
 * Update mirrors Balance, XP and Gems into both label sets every frame, turns Escape into "Back"
 * and closes panel 4 on any press. UI buttons call MainButtonCLick with a string id. That method
 * either switches panels or toggles a saved setting. "PlayCalled" copies the chosen car's stats
 * into MaxSpeed and Turbo before loading scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour {

    /// <summary>
    /// Index roles in this class: 0 is the main screen, 1 the car selection reached from a mode
    /// button, 2 the loading view, 3 the settings overlay, 4 the credits overlay and 5 the quit
    /// prompt.
    /// </summary>
    public GameObject[] MenuPanels;
    public Text MainCoins;
    public Text MainXP;
    public Text MainGems;
    public Text SelectionCoins;
    public Text SelectionXP;
    public Text SelectionGems;
    public Text CarName;
    public Slider AccSlider;
    public Slider MaxSpeedSlider;
    public Slider TurboSlider;
    public Text PriceAcc;
    public Text PriceMaxSpeed;
    public Text PriceTurbo;

    public Sprite SoundOn;
    public Sprite SoundOff;
    public Button SoundsBtn;

    public int TotalLevels;

    /// <summary>
    /// Both sprites serve the Missions and Controls buttons in opposite senses. Missions 0 shows
    /// Mission1, but Controls 0 shows Mission2.
    /// </summary>
    public Sprite Mission1;
    public Sprite Mission2;
    public Button MissionsBtn;
    public Button ControlsBtn;

    public AudioSource Source;
    public AudioClip ButtonClick;


    public static MainMenuManager Instance;

	// Use this for initialization
	void Start () {

        // Sound 0 means on, and an unset key reads 0.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.pause = false;
            SoundsBtn.image.sprite = SoundOn;

        }
        else
        {
            AudioListener.pause = true;
            SoundsBtn.image.sprite = SoundOff;
        }

        // Missions 0 picks the distance missions and 1 the car-hit missions, as GamePlayManager
        // reads it.
        if (PlayerPrefs.GetInt("Missions") == 0)
        {
            MissionsBtn.image.sprite = Mission1;
        }
        else
        {
            MissionsBtn.image.sprite = Mission2;
        }

        if (PlayerPrefs.GetInt("Controls") == 0)
        {
            ControlsBtn.image.sprite = Mission2;
        }
        else  
        {
            ControlsBtn.image.sprite = Mission1;
        }

        // Keeps the device from dimming or sleeping while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Instance = this;
        // Time is set back to normal speed on entering the menu, whatever timeScale was before.
        Time.timeScale = 1.0f;
        // Defaults are written only while SetVal is not 1, so later changes to these keys survive
        // restarts. Car N gets ACC and MaxSpeed of 40 + 10N and Turbo 5, so car 1 has 50 and car 5
        // has 90.
        if (PlayerPrefs.GetInt("SetVal") != 1)
        {
            PlayerPrefs.SetInt("Car1ACC", 50);
            PlayerPrefs.SetInt("Car1MaxSpeed",50);
            PlayerPrefs.SetInt("Car1Turbo", 5);

            PlayerPrefs.SetInt("Car2ACC", 60);
            PlayerPrefs.SetInt("Car2MaxSpeed", 60);
            PlayerPrefs.SetInt("Car2Turbo", 5);

            PlayerPrefs.SetInt("Car3ACC", 70);
            PlayerPrefs.SetInt("Car3MaxSpeed", 70);
            PlayerPrefs.SetInt("Car3Turbo", 5);

            PlayerPrefs.SetInt("Car4ACC", 80);
            PlayerPrefs.SetInt("Car4MaxSpeed", 80);
            PlayerPrefs.SetInt("Car4Turbo", 5);

            PlayerPrefs.SetInt("Car5ACC", 90);
            PlayerPrefs.SetInt("Car5MaxSpeed", 90);
            PlayerPrefs.SetInt("Car5Turbo", 5);

            PlayerPrefs.SetInt("SetVal", 1);
        }
    }
	
	// Update is called once per frame
	void Update () {

        // Refreshed every frame, so changes made anywhere to these keys show at once.
        MainCoins.text = PlayerPrefs.GetInt("Balance").ToString();
        SelectionCoins.text = PlayerPrefs.GetInt("Balance").ToString();

        MainXP.text = PlayerPrefs.GetInt("XP").ToString();
        SelectionXP.text = PlayerPrefs.GetInt("XP").ToString();

        MainGems.text = PlayerPrefs.GetInt("Gems").ToString();
        SelectionGems.text = PlayerPrefs.GetInt("Gems").ToString();

        // On Android the back button arrives as Escape, so it shares the Back branch.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MainButtonCLick("Back");
        }

        // Any primary press or touch closes the credits overlay.
        if(Input.GetMouseButtonDown(0))
        {
            if(MenuPanels[4].activeSelf)
            {
                MenuPanels[4].SetActive(false);
            }
        }

    }

    /// <summary>
    /// Ids are matched through a nested else-if chain. An unknown id does nothing and plays no
    /// sound. Every branch except "Sounds" plays the click first.
    /// </summary>
    public void MainButtonCLick(string Pid)
    {
        // The four PlayMode ids differ only in the GameMode value stored. GroundController maps 1
        // to 3 onto section sets, and 4 keeps its default.
        if (Pid == "PlayMode1")
        {
            Source.PlayOneShot(ButtonClick);
            PlayerPrefs.SetInt("GameMode", 1);
            for (int i = 0; i < MenuPanels.Length; ++i)
            {
                if (i == 1)
                {
                    MenuPanels[i].SetActive(true);
                }
                else
                {
                    MenuPanels[i].SetActive(false);
                }
            }
        }
        else
        {
            if (Pid == "PlayMode2")
            {
                Source.PlayOneShot(ButtonClick);
                PlayerPrefs.SetInt("GameMode", 2);
                for (int i = 0; i < MenuPanels.Length; ++i)
                {
                    if (i == 1)
                    {
                        MenuPanels[i].SetActive(true);
                    }
                    else
                    {
                        MenuPanels[i].SetActive(false);
                    }
                }
            }
            else
            {
                if (Pid == "PlayMode3")
                {
                    Source.PlayOneShot(ButtonClick);
                    PlayerPrefs.SetInt("GameMode", 3);
                    for (int i = 0; i < MenuPanels.Length; ++i)
                    {
                        if (i == 1)
                        {
                            MenuPanels[i].SetActive(true);
                        }
                        else
                        {
                            MenuPanels[i].SetActive(false);
                        }
                    }
                }
                else
                {
                    if (Pid == "PlayMode4")
                    {
                        Source.PlayOneShot(ButtonClick);
                        PlayerPrefs.SetInt("GameMode", 4);
                        for (int i = 0; i < MenuPanels.Length; ++i)
                        {
                            if (i == 1)
                            {
                                MenuPanels[i].SetActive(true);
                            }
                            else
                            {
                                MenuPanels[i].SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        if (Pid == "PlayCalled")
                        {
                            Source.PlayOneShot(ButtonClick);
                            for (int i = 0; i < MenuPanels.Length; ++i)
                            {
                                if (i == 2)
                                {
                                    MenuPanels[i].SetActive(true);
                                }
                                else
                                {
                                    MenuPanels[i].SetActive(false);
                                }
                            }
                            // The run reads the selected car's stats as MaxSpeed and Turbo.
                            PlayerPrefs.SetInt("MaxSpeed", PlayerPrefs.GetInt("Car" + (PlayerPrefs.GetInt("SelectedCar") + 1) + "MaxSpeed"));
                            PlayerPrefs.SetInt("Turbo", PlayerPrefs.GetInt("Car" + (PlayerPrefs.GetInt("SelectedCar") + 1) + "Turbo"));
                            // Loads by build index 1 right after panel 2 is shown, so the loading
                            // view shows only while the load runs.
                            SceneManager.LoadScene(1);

                        }
                        else
                        {
                            if (Pid == "Settings")
                            {
                                Source.PlayOneShot(ButtonClick);
                                // Only panel 3 is switched on, so settings overlay whatever is
                                // already visible. "CloseSettings" switches off only panel 3.
                                for (int i = 0; i < MenuPanels.Length; ++i)
                                {
                                    if (i == 3)
                                    {
                                        MenuPanels[i].SetActive(true);
                                    }
                                }
                            }
                            else
                            {
                                if (Pid == "CloseSettings")
                                {
                                    Source.PlayOneShot(ButtonClick);
                                    for (int i = 0; i < MenuPanels.Length; ++i)
                                    {
                                        if (i == 3)
                                        {
                                            MenuPanels[i].SetActive(false);
                                        }
                                    }
                                }
                                else
                                {
                                    if(Pid == "Missions")
                                    {
                                        Source.PlayOneShot(ButtonClick);

                                        // Flips Missions between 0 and 1. GamePlayManager reads
                                        // the new value at the next run.
                                        if(PlayerPrefs.GetInt("Missions") == 0)
                                        {
                                            PlayerPrefs.SetInt("Missions",1);
                                            MissionsBtn.image.sprite = Mission2;
                                        }
                                        else
                                        {
                                            PlayerPrefs.SetInt("Missions",0);
                                            MissionsBtn.image.sprite = Mission1;
                                        }

                                    }
                                    else
                                    {
                                        if(Pid == "Controls")
                                        {
                                            Source.PlayOneShot(ButtonClick);

                                            // Flips Controls between 0 and 1, with the sprites
                                            // reversed relative to Missions.
                                            if (PlayerPrefs.GetInt("Controls") == 0)
                                            {
                                                PlayerPrefs.SetInt("Controls", 1);
                                                ControlsBtn.image.sprite = Mission1;

                                     
                                            }
                                            else
                                            {
                                                PlayerPrefs.SetInt("Controls", 0);
                                                ControlsBtn.image.sprite = Mission2;
                                            }
                                        }
                                        else
                                        {
                                            if (Pid == "Credits")
                                            {
                                                Source.PlayOneShot(ButtonClick);
                                                // Opens the credits overlay without hiding other
                                                // panels. The next press closes it through Update.
                                                for (int i = 0; i < MenuPanels.Length; ++i)
                                                {
                                                    if (i == 4)
                                                    {
                                                        MenuPanels[i].SetActive(true);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (Pid == "Sounds")
                                                {
                                            
                                                    // Turning sound off pauses the listener before any
                                                    // click could play, so none is heard. Turning it on
                                                    // plays the click after unpausing.
                                                    if (PlayerPrefs.GetInt("Sound") == 0)
                                                    {
                                                        PlayerPrefs.SetInt("Sound", 1);
                                                        AudioListener.pause = true;
                                                        SoundsBtn.image.sprite = SoundOff;

                                                    } 
                                                    else
                                                    {
                                                        PlayerPrefs.SetInt("Sound", 0);
                                                        AudioListener.pause = false;
                                                        Source.PlayOneShot(ButtonClick);
                                                        SoundsBtn.image.sprite = SoundOn;
                                                    }
                                                }
                                                else
                                                {
                                                    // Back walks one level. From selection it returns to
                                                    // the main screen. On the main screen it opens the
                                                    // quit prompt, or closes it if already open. Any
                                                    // other state only plays the click.
                                                    if (Pid == "Back")
                                                    {
                                                        Source.PlayOneShot(ButtonClick);
                                                        if (MenuPanels[1].activeSelf)
                                                        {
                                                            MenuPanels[1].SetActive(false);
                                                            MenuPanels[0].SetActive(true);
                                                        }
                                                        else
                                                        {
                                                            if(MenuPanels[0].activeSelf && !MenuPanels[5].activeSelf)
                                                            {
                                                                MenuPanels[5].SetActive(true);
                                                            }
                                                            else
                                                            {
                                                                if(MenuPanels[0].activeSelf && MenuPanels[5].activeSelf)
                                                                {
                                                                    MenuPanels[5].SetActive(false);
                                                                }
                                                            }
                                                        }

                                                    }
                                                    else
                                                    {
                                                        if(Pid == "Yes")
                                                        {
                                                            Source.PlayOneShot(ButtonClick);
                                                            // Application.Quit has no effect in the Unity
                                                            // editor.
                                                            Application.Quit();
                                                        }
                                                        else
                                                        {
                                                            if(Pid == "No")
                                                            {
                                                                Source.PlayOneShot(ButtonClick);
                                                                MenuPanels[5].SetActive(false);
                                                            }
                                                        }
                                                    }
                                         
                                                }
                                            }
                                        }
                                    }//else End

                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the loading panel (2) for 4 seconds, then loads the scene named GamePlay.
    /// </summary>
    void LoadingScreen()
    {
        for (int i = 0; i < MenuPanels.Length; ++i)
        {
            if (i == 2)
            {
                MenuPanels[i].SetActive(true);
            }
            else
            {
                MenuPanels[i].SetActive(false);
            }
        }

        // The method is invoked by its string name, so renaming LoadGamePlay would silently stop
        // the load.
        Invoke("LoadGamePlay", 4.0f);
    }

    void LoadGamePlay()
    {
        // Loads by scene name, unlike "PlayCalled", which loads build index 1.
        SceneManager.LoadScene("GamePlay");
    }
    /// <summary>
    /// Only raises the CallAd and RewardAd PlayerPrefs flags, the same as
    /// GamePlayManager.ShowUnityRewardedAd.
    /// </summary>
    public void ShowUnityRewardedAd()
    {
        PlayerPrefs.SetInt("CallAd", 1);
        PlayerPrefs.SetInt("RewardAd", 1);
    }
}
