/*
 * Runs one play session. Start applies the sound setting, seeds both mission counters at 1 and
 * writes the mission goal. Each frame Update refreshes the HUD. Once StartGame sets IsGameStarted,
 * it counts TimeLeft down. When time runs out, it stops the player and shows panel 4 with a
 * filling slider. When the slider fills, GameComplete records distance, best distance and coins
 * and shows panel 2. UI buttons route through GamePlayBtnClick by string id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlayManager : MonoBehaviour {

    public Text Coins;
    public Text Distance;
    public Text RunGoalTitle;
    public Text RunGoal;
    public Text Timer;
    public Text TotalCoins;
    public Text TotalGems;
    public Text Ranking;

    /// <summary>
    /// Index roles in this class: 0 is shown until StartGame, 1 during play, 2 after GameComplete,
    /// 3 while paused, and 4 while the completion slider fills.
    /// </summary>
    public GameObject[] MenuPanels;
    public Slider PreCompleteSlider;

    public static GamePlayManager Instance;

    /// <summary>
    /// Raised by CoinsTrigger once per coin and added to the saved Balance in GameComplete.
    /// </summary>
    public int CoinsCount;

    private float Minutes;
    private float Seconds;
    private float DistanceCovered;

    public bool IsGameStarted;

    public GameObject Player;
    public GameObject UpperPanel;

    public Image MissionStatus;
    public Sprite[] MissionStatusSprites;

    /// <summary>
    /// TotalCarsHit and TotalDistance are per-mission bases. MissionManager multiplies them by the
    /// mission counter.
    /// </summary>
    public int TotalCarsHit;
    public int CarsHit;
    public int TotalDistance;

    public AudioSource Source;
    public AudioClip ButtonClick;

    bool isMissionCompleted;

    /// <summary>
    /// The starting countdown in seconds. TimeReset later sets 30 or 21, and Timer pickups add 5.
    /// </summary>
    public float TimeLeft = 20.0f;

    // Use this for initialization
    void Start () {

        Source = Camera.main.GetComponent<AudioSource>();

        // Sound 0 means on. A missing key reads as 0, so sound is on by default.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.pause = false;
        }
        else
        {
            AudioListener.pause = true;
        }

        // Counters start at 1 so the first goal shows "MISSON NO. 1". GameComplete subtracts 1 to
        // show how many are done.
        if (!PlayerPrefs.HasKey("DriveMissionsCompleted"))
        {
            PlayerPrefs.SetInt("DriveMissionsCompleted", 1);
        }

        if (!PlayerPrefs.HasKey("HitsMissionsCompleted"))
        {
            PlayerPrefs.SetInt("HitsMissionsCompleted", 1);
        }

        isMissionCompleted = true;
        IsGameStarted = false;
        CoinsCount = 0;
        Instance = this;

        MissionManager();
    }

    void MissionManager()
    {
        if (PlayerPrefs.GetInt("Missions") == 0)
        {
            RunGoalTitle.text = "MISSON NO. " + PlayerPrefs.GetInt("DriveMissionsCompleted");
            // With TotalDistance 500 and DriveMissionsCompleted 3, the text reads "COVER 1500 TO
            // EARN 1 GEM".
            RunGoal.text = "COVER " + (TotalDistance * PlayerPrefs.GetInt("DriveMissionsCompleted")).ToString() + " TO EARN 1 GEM";
        }
        else
        {
            RunGoalTitle.text = "MISSON NO. " + PlayerPrefs.GetInt("HitsMissionsCompleted");
            RunGoal.text = "HIT " + (TotalCarsHit * PlayerPrefs.GetInt("HitsMissionsCompleted")).ToString() + " CARS TO EARN 1 GEM";
        }
    }

    // Update is called once per frame
    void Update () {

        // The slider gains one unit per second of scaled time, so a maxValue of 5 takes about five
        // seconds. A continue resets it in GamePlayBtnClick.
        if (MenuPanels[4].activeSelf)
        {
            if (PreCompleteSlider.value < PreCompleteSlider.maxValue)
            {
                PreCompleteSlider.value += Time.deltaTime;
            }
            else
            {
                PreCompleteSlider.value = 0.0f;
                MenuPanels[4].SetActive(false);
                // Setting IsGameOver first keeps the timeout branch below from reopening panel 4
                // on later frames.
                Player.GetComponent<PlayerController>().IsGameOver = true;
                Invoke("GameComplete", 0.0f);
            }
        }

        DistanceCovered = Player.GetComponent<PlayerController>().DistanceCovered;

        // The HUD UpperPanel is hidden while panel 1 is active and shown otherwise. It is toggled
        // only when its state differs.
        if (MenuPanels[1].activeSelf && UpperPanel.activeSelf)
        {
            UpperPanel.SetActive(false);
        }
        else
        {
            if (!MenuPanels[1].activeSelf && !UpperPanel.activeSelf)
            {
                UpperPanel.SetActive(true);
            }
        }

        TotalCoins.text = PlayerPrefs.GetInt("Balance").ToString();
        TotalGems.text = PlayerPrefs.GetInt("Gems").ToString();
        Ranking.text = PlayerPrefs.GetInt("Ranking").ToString();

        if (IsGameStarted)
        {
            // The countdown stops once TimeLeft reaches 1 s, not 0. For example, 75.4 shows 01:15.
            // At or below 1 s the text keeps its last value.
            if (TimeLeft > 1.0f)
            {
                TimeLeft -= Time.deltaTime;
                Minutes = Mathf.Floor(TimeLeft / 60.0f);
                Seconds = Mathf.Floor(TimeLeft % 60.0f);
                Timer.text = Minutes.ToString("00") + ":" + Seconds.ToString("00");
            }
            else
            {
                // Time-out freezes the player and swaps panel 1 for panel 4. Panel 4 then gives
                // the player the window to continue before GameComplete.
                if (!Player.GetComponent<PlayerController>().IsGameOver)
                {
                    Player.GetComponent<PlayerController>().Speed = 0.0f;
                    MenuPanels[4].SetActive(true);
                    MenuPanels[1].SetActive(false);
                }
            }
        }

        Coins.text = CoinsCount.ToString();
    }

    public void StartGame()
    {
        if (MenuPanels[0].activeSelf)
        {
            MenuPanels[0].SetActive(false);
            MenuPanels[1].SetActive(true);
            TrafficGenerator.Instance.IsGameStarted = true;
            IsGameStarted = true;
            Player.GetComponent<PlayerController>().GameStartInitPos();
        }
    }

    public void TimeReset()
    {
        // A saved MaxSpeed of 50 to 60 gets 30 seconds, and any other value gets 21.
        if (PlayerPrefs.GetInt("MaxSpeed") >= 50 && PlayerPrefs.GetInt("MaxSpeed") <= 60)
        {
            TimeLeft = 30.0f;
        }
        else
        {
            TimeLeft = 21.0f;
        }
    }

    void GameComplete()
    {
        // The run's distance, truncated to an int, is posted as XP.
        Leaderboard.Instance.AddToXp = (int)Player.GetComponent<PlayerController>().DistanceCovered;
        Leaderboard.Instance.LeaderBoardPost();

        if (PlayerPrefs.GetInt("Missions") == 0)
        {
            Player.GetComponent<PlayerController>().RunGoalTitle.text = "MISSIONS COMPLETED : " + (PlayerPrefs.GetInt("DriveMissionsCompleted") - 1).ToString();
        }
        else
        {
            Player.GetComponent<PlayerController>().RunGoalTitle.text = "MISSIONS COMPLETED : " + (PlayerPrefs.GetInt("HitsMissionsCompleted") - 1).ToString();
        }

        // Keeps the best distance. Ties also rewrite it.
        if (PlayerPrefs.GetFloat("TotalDistanceCovered") <= Player.GetComponent<PlayerController>().DistanceCovered)
        {
            PlayerPrefs.SetFloat("TotalDistanceCovered", Player.GetComponent<PlayerController>().DistanceCovered);
        }

        Player.GetComponent<PlayerController>().BestDistance.text = Mathf.RoundToInt(PlayerPrefs.GetFloat("TotalDistanceCovered")).ToString();
        Player.GetComponent<PlayerController>().CoveredDistance.text = Mathf.RoundToInt(Player.GetComponent<PlayerController>().DistanceCovered).ToString();
        Player.GetComponent<PlayerController>().Coins.text = CoinsCount.ToString();

        // Banks this run's coins into the saved Balance.
        PlayerPrefs.SetInt("Balance", PlayerPrefs.GetInt("Balance") + CoinsCount);

        // CallAd is raised only when panel 2 was not already showing.
        if (!MenuPanels[2].activeSelf)
        {
            PlayerPrefs.SetInt("CallAd", 1);
        }

        MenuPanels[2].SetActive(true);
        MenuPanels[1].SetActive(false);
    }

    /// <summary>
    /// Each id is tested in its own if, and every branch plays the click first. An unknown id only
    /// plays the click.
    /// </summary>
    public void GamePlayBtnClick(string Pid)
    {
        Source.PlayOneShot(ButtonClick);

        if (Pid == "PlayAgain")
        {
            Time.timeScale = 1.0f;
            // Scene index 1 reloads the run. "Home" loads index 0.
            SceneManager.LoadScene(1);
        }

        if (Pid == "Pause")
        {
            PlayerPrefs.SetInt("CallAd", 1);
            Time.timeScale = 0.0f;
            // A timeScale of 0 freezes every deltaTime-driven step: the countdown, the slider and
            // pickup motion. Only panel 3 stays active.
            for (int i = 0; i < MenuPanels.Length; ++i)
            {
                if (i == 3)
                {
                    MenuPanels[i].SetActive(true);
                }
                else
                {
                    MenuPanels[i].SetActive(false);
                }
            }
        }

        if (Pid == "Resume")
        {
            Time.timeScale = 1.0f;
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

        if (Pid == "Restart")
        {
            Time.timeScale = 1.0f;
            SceneManager.LoadScene(1);
        }

        if (Pid == "Home")
        {
            Time.timeScale = 1.0f;
            SceneManager.LoadScene(0);
        }

        // A continue costs one gem. With no gems, nothing but the click happens.
        if (Pid == "Continue" && PlayerPrefs.GetInt("Gems") >= 1)
        {
            PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") - 1);
            Time.timeScale = 1.0f;
            // Restores the speed set to 0 at time-out, refills the timer through TimeReset and
            // returns from panel 4 to panel 1.
            Player.GetComponent<PlayerController>().Speed = 50.0f;
            TimeReset();
            MenuPanels[1].SetActive(true);
            MenuPanels[4].SetActive(false);
            PreCompleteSlider.value = 0.0f;
        }
    }

    /// <summary>
    /// Only raises the CallAd and RewardAd PlayerPrefs flags.
    /// </summary>
    public void ShowUnityRewardedAd()
    {
        PlayerPrefs.SetInt("CallAd", 1);
        PlayerPrefs.SetInt("RewardAd", 1);
    }
}
