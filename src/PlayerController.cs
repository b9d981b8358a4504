/*
 * Drives the player car each frame: Start shows the car saved in PlayerPrefs "SelectedCar", and
 * Update moves it forward at Speed, steers it sideways by keys, tilt or on-screen buttons, and
 * clamps its x. Update also refreshes the mission text, measures distance from InitPos once
 * GameStartInitPos has run, and counts up the magnet, shield and turbo timers that MagnetCalled,
 * ShieldCalled and TurboCalled start. Shield and turbo retag the car "PlayerGuard"; it goes back
 * to "Player" only when neither is active and BigFoot is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Position read before steering; only its x is edited and written back, so y and z keep what
    /// the forward Translate gave them.
    /// </summary>
    private Vector3 PlayerPos;


    public float Speed;                             //set 0

    public float MaxSpeed;

    /// <summary>
    /// Set and cleared by the LeftDown/LeftUp and RightDown/RightUp handlers, and read only when
    /// "Controls" is not 0.
    /// </summary>
    bool LeftPressed;
    bool RightPressed;

    [Header("Particles")]
    public GameObject[] PlayerParticles;
    public Transform CubeTimeReset;

    [Header("Flags")]
    public bool IsShieldActive;

    public bool IsMagnetActive;

    public bool IsTurboActive;

    public bool IsBigFootActive;

    public bool IsGameStarted;

    public bool IsGameOver;

    [Header("Power TimeLeft")]
    float TurboTimeLeft;

    float ShieldTimeLeft;

    float MagnetTimeLeft;

    /// <summary>
    /// TurboTime is overwritten in Start from PlayerPrefs "Turbo"; ShieldTime and MagnetTime keep
    /// their Inspector values.
    /// </summary>
    [SerializeField]
    float TurboTime;

    [SerializeField]
    float ShieldTime;

    [SerializeField]
    float MagnetTime;

    [Header("Cars")]
    public GameObject[] Cars;

    [HideInInspector]
    public GameObject ActiveCar;  


    [Header("Score Missions")]
    public Text DistCoveredText;
    public Text PausedText;

    public Text RunGoalTitle, RunGoalText;

    public Text BestDistance, CoveredDistance, Coins;

    public Vector3 InitPos, FinalPos;

    public GameObject BigFoot;

    /// <summary>
    /// Straight-line distance from InitPos to the current position, not the length of the path
    /// driven.
    /// </summary>
    public float DistanceCovered;

    /// <summary>
    /// Static, so it is not tied to one instance; Start resets it to 0.
    /// </summary>
    public static int carHits;

    int MissionNo;
    bool isMissionCompleted;

    float testTime;
    float TurnSpeed;

    public static PlayerController Instance;

    void Start () {
        IsGameOver = false;
        IsGameStarted = false;
        // Shows only the car whose index equals the saved "SelectedCar"; if no index matches,
        // every car is hidden and ActiveCar stays null.
        for (int i = 0; i < Cars.Length; i++)
        {
            if (PlayerPrefs.GetInt("SelectedCar") == i)
            {
                Cars[i].SetActive(true);
                ActiveCar = Cars[i];
            }

            else
            {
                Cars[i].SetActive(false);
            }
        }

        carHits = 0;

        // The menu saves the selected car's "MaxSpeed" when it starts the run; an unset key reads 0,
        // and then the car does not accelerate until a power-up raises Speed.
        MaxSpeed = PlayerPrefs.GetInt("MaxSpeed");

        TurboTime = PlayerPrefs.GetInt("Turbo");

        isMissionCompleted = true;

        IsShieldActive = false;

        IsMagnetActive = false;

        Speed = 0;

        LeftPressed = false;
        RightPressed = false;
    }

    void Update() {

        // "Missions" 0 selects the distance mission and any other value the car-hit mission. The
        // goal is the per-mission step times the completed count, e.g. TotalDistance 500 with 2
        // completed gives "Drive 1000 m".
        if (PlayerPrefs.GetInt("Missions") == 0)
        {
            PausedText.text = Mathf.RoundToInt(DistanceCovered).ToString() + " / " + (GamePlayManager.Instance.TotalDistance * PlayerPrefs.GetInt("DriveMissionsCompleted")).ToString() + " m";

            DistCoveredText.text = Mathf.RoundToInt(DistanceCovered).ToString() + " / " + (GamePlayManager.Instance.TotalDistance * PlayerPrefs.GetInt("DriveMissionsCompleted")).ToString() + " m";

            RunGoalText.text = "Drive " + (GamePlayManager.Instance.TotalDistance * PlayerPrefs.GetInt("DriveMissionsCompleted")).ToString() + " m";
        }

        else
        {
            PausedText.text = carHits.ToString() + " / " + (GamePlayManager.Instance.TotalCarsHit * PlayerPrefs.GetInt("HitsMissionsCompleted")).ToString();

            RunGoalText.text =  "HIT " + (GamePlayManager.Instance.TotalCarsHit * PlayerPrefs.GetInt("HitsMissionsCompleted")).ToString() + " CARS";

            DistCoveredText.text = carHits.ToString() + " / " + (GamePlayManager.Instance.TotalCarsHit * PlayerPrefs.GetInt("HitsMissionsCompleted")).ToString();
        }

        if (PlayerPrefs.GetInt("Missions") == 0)
        {
            // When the goal is met, the completed count and Gems each rise by one, which raises
            // the goal for the next frame's check; with a count of 0 the goal is 0 and is met at
            // once.
            if (DistanceCovered >= GamePlayManager.Instance.TotalDistance * PlayerPrefs.GetInt("DriveMissionsCompleted"))
            {
                PlayerPrefs.SetInt("DriveMissionsCompleted", PlayerPrefs.GetInt("DriveMissionsCompleted") + 1);
                PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") + 1);
                isMissionCompleted = false;
            }
        }

        else
        {
                if (carHits >= (GamePlayManager.Instance.TotalCarsHit * PlayerPrefs.GetInt("HitsMissionsCompleted")))
                {
                    PlayerPrefs.SetInt("HitsMissionsCompleted", PlayerPrefs.GetInt("HitsMissionsCompleted") + 1);
                    PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") + 1);
                    isMissionCompleted = false;
                }
        }

        // Until GameStartInitPos has run, DistanceCovered keeps its last value.
        if (IsGameStarted)
        {
            FinalPos = this.transform.position;

            DistanceCovered = Vector3.Distance(FinalPos, InitPos);
            
            GamePlayManager.Instance.Distance.text = Mathf.Round(DistanceCovered).ToString();
        }

        if (IsMagnetActive)
        {
            // Pulls coins every frame until MagnetTimeLeft reaches MagnetTime, then turns off
            // particle 0 and the flag on CoinsTrigger.Instance.
            if (MagnetTimeLeft < MagnetTime)
                {
                    MagnetTimeLeft += Time.deltaTime;
                    magneticCoins();
                }

                else if (MagnetTimeLeft >= MagnetTime)
                { 
                    PlayerParticles[0].SetActive(false);
                    IsMagnetActive = false;
                    CoinsTrigger.Instance.IsMagnetActive = false;
                }  
        }

        if (IsShieldActive)
        {
            if(ShieldTimeLeft < ShieldTime)
            { 
                ShieldTimeLeft += Time.deltaTime;
            }

            else if (ShieldTimeLeft >= ShieldTime)
            { 
                // Each power turns off its own particle when it ends: 0 for the magnet, 1 for
                // turbo, 2 for the shield.
                PlayerParticles[2].SetActive(false);
                IsShieldActive = false;
                if (!IsTurboActive && !BigFoot.activeSelf)
                {
                    transform.tag = "Player";
                }
            }
        }

        if (IsTurboActive)
        {
            if (TurboTimeLeft < TurboTime)
                {
                    TurboTimeLeft += Time.deltaTime;
                }

                else if (TurboTimeLeft >= TurboTime)
                { 
                    PlayerParticles[1].SetActive(false);
                    IsTurboActive = false;
                    // Ending turbo sets Speed to 50 and restores the saved MaxSpeed; from there
                    // Speed climbs by one per frame while it is below MaxSpeed.
                    Speed = 50;
                    MaxSpeed = PlayerPrefs.GetInt("MaxSpeed");
                    if (!IsShieldActive && !BigFoot.activeSelf)
                    {
                        transform.tag = "Player";
                    }

                }
        }

        // Speed rises by 1 per frame, not per second, up to MaxSpeed; after game over it drops 0.5
        // per frame until it is no longer above 0.
        if (Speed < MaxSpeed && !IsGameOver)
        {
            Speed++;
        }

        if (IsGameOver && Speed > 0)
        {
            Speed -= 0.5f;
        }

        PlayerPos = transform.position;
        // Translate moves along the car's local forward axis at Speed units per second.
        transform.Translate(Vector3.forward * Time.deltaTime * Speed);            


        // Keyboard steering at 8 units per second runs whatever the "Controls" setting is.
        if (Input.GetKey(KeyCode.D))
        {
        PlayerPos.x += 8f * Time.deltaTime;
        transform.position = new Vector3(PlayerPos.x, transform.position.y, transform.position.z);
        }

        if (Input.GetKey(KeyCode.A))
        {
        PlayerPos.x -= 8f * Time.deltaTime;
        transform.position = new Vector3(PlayerPos.x, transform.position.y, transform.position.z);
        }


        // Space takes 5 off Speed per frame while Speed is above 10, outweighing the +1 per frame
        // acceleration.
        if(Input.GetKey(KeyCode.Space))
        {
            if(Speed>10)
                Speed-=5;
        }


        //touch control

        if (PlayerPrefs.GetInt("Controls") == 0)
        {
            Vector3 dir = Vector3.zero;        
            dir.x = -Input.acceleration.y;
            dir.z = Input.acceleration.x;

            if (dir.sqrMagnitude > 1)
            dir.Normalize();

            dir *= Time.deltaTime;

            TurnSpeed = dir.z * 50;

            PlayerPos.x += TurnSpeed;

            transform.position = new Vector3(PlayerPos.x, transform.position.y, transform.position.z);
        }
        else
        {
            // On-screen buttons steer at the same 8 units per second as the keys.
            if (LeftPressed)
            {
                PlayerPos.x -= 8f * Time.deltaTime;
                transform.position = new Vector3(PlayerPos.x, transform.position.y, transform.position.z);
            }

            if (RightPressed)
            {
                PlayerPos.x += 8f * Time.deltaTime;
                transform.position = new Vector3(PlayerPos.x, transform.position.y, transform.position.z);
            }
        }

        // Keeps the steering above within x -215 to -203.
        PlayerPos.x = Mathf.Clamp(PlayerPos.x, -215f, -203f);
        // Written back again because the steering branches above have already set the unclamped x.
        transform.position = new Vector3(PlayerPos.x, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// Pulls coins on the "Coins" layer within 10 units toward the car, with a larger step the
    /// closer a coin is: 5 units away at 60 fps it moves 100 × 2 / 60 ≈ 3.3 units. Each caught coin
    /// also has CoinsDestroyTime set to 0.
    /// </summary>
    public void magneticCoins()
    {
        float moveSpeed = 100f;

        float magnetSize = 10f;

        int coinsLayer = LayerMask.NameToLayer("Coins");

        Vector3 Position = transform.position;

        Collider[] coins = Physics.OverlapSphere(Position, magnetSize, 1 << coinsLayer);

        foreach (var c in coins)
        {
            c.gameObject.GetComponent<CoinsTrigger> ().CoinsDestroyTime = 0;

            Vector3 cPosition = c.transform.position;

            float distance = Vector3.Distance(Position, cPosition);

            if(distance < magnetSize)
            {
                c.transform.position = Vector3.MoveTowards(cPosition, Position, Time.deltaTime * moveSpeed * (magnetSize / distance));
            }
        }
    }

    /// <summary>
    /// Call when the run begins: distance is measured from here, and CubeTimeReset is placed 2000
    /// units ahead in z.
    /// </summary>
    public void GameStartInitPos()
    {
        IsGameStarted = true;
        
        InitPos = this.transform.position;

        CubeTimeReset.position = new Vector3(CubeTimeReset.position.x, CubeTimeReset.position.y, (this.transform.position.z + 2000f));
    }

    void GameOverManager()
    {
        
    }

    /// <summary>
    /// Sets Speed to 70 and allows 20 above the saved MaxSpeed; calling it again restarts the timer
    /// from 0.
    /// </summary>
    public void TurboCalled()
    {
        IsTurboActive = true;
        TurboTimeLeft = 0f;
        Speed = 70f;
        MaxSpeed = PlayerPrefs.GetInt("MaxSpeed") + 20f;
        transform.tag = "PlayerGuard";
    }

    public void MagnetCalled()
    {
        IsMagnetActive = true;
        CoinsTrigger.Instance.IsMagnetActive = true;
        MagnetTimeLeft = 0f;
    }

    public void ShieldCalled()
    {
        IsShieldActive = true;
        ShieldTimeLeft = 0f;
        transform.tag = "PlayerGuard";
    }

    /// <summary>
    /// Sets Speed to 80 without raising MaxSpeed; Update only adds speed below MaxSpeed and never
    /// pulls it back down, so only the Space brake, turbo ending or game over lower it.
    /// </summary>
    public void BoostUp()
    {
        Speed = 80f;
        TrafficGenerator.Instance.IsBoosted = true;
    }

    public void LeftDown()
    {
        LeftPressed = true;
    }

    public void LeftUp()
    {
        LeftPressed = false;
    }

    public void RightDown()
    {
        RightPressed = true;
    }

    public void RightUp()
    {
        RightPressed = false;
    }
}
