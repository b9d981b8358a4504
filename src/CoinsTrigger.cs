/*
 * Handles pickups by their own tag. A coin (Coins) touched by Player or PlayerGuard adds one to
 * GamePlayManager.CoinsCount, plays a sound, drifts away and is destroyed after CoinsDestroyTime.
 * Magnet, Shield and Turbo turn on one of the player's particle objects, call the matching
 * PlayerController method and remove themselves after 0.02 s. Timer adds five seconds to the run's
 * countdown. Power-ups move along z at trafficCar speed each frame, and any pickup is destroyed
 * once no camera renders it.
 */
using UnityEngine;

public class CoinsTrigger : MonoBehaviour {

    public GameObject TriggerFx;

    [SerializeField] GameObject MagnetWave;
    [SerializeField] GameObject ShieldWave;
    [SerializeField] GameObject TurboWave;

    bool IsGetCoin;
    [SerializeField]
    private GameObject Player;
    [HideInInspector]
    public bool IsMagnetActive;

    public AudioSource Source;
    public AudioClip CoinsCollect;

    /// <summary>
    /// Every pickup writes itself here in Start, so this holds whichever pickup started last.
    /// </summary>
    public static CoinsTrigger Instance;

    public float CoinsDestroyTime;

    bool InsideMagnet;
    private float Radius = 50.0f;
    private float force = 1000.0f;

    // Use this for initialization
    void Start () {
        
        // Overrides any inspector value: coins always linger 1 second after pickup.
        CoinsDestroyTime = 1f;

        Instance = this;
        IsGetCoin = false;

        InsideMagnet = false;

        IsMagnetActive = false;
        // Replaces the serialized Player with the scene object named "Player", which every
        // power-up branch below needs.
        Player = GameObject.Find("Player");

        // Clips play on the main camera's AudioSource, so the sound is unaffected when this pickup
        // is destroyed.
        Source = Camera.main.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Unity calls this once the renderer is seen by no camera, which clears pickups that pass out
    /// of view.
    /// </summary>
    void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // IsGetCoin is set only by the coin branch of OnTriggerEnter and never cleared, so the
        // drift lasts until CoinCall runs.
        if (IsGetCoin)
        {
            // After collection the coin keeps moving at traffic speed, drifting 1 unit a second
            // sideways and 2 upward, until CoinCall removes it.
            transform.Translate(1.0f * Time.deltaTime, 2.0f * Time.deltaTime,  (trafficCar.Instance.speed * Time.deltaTime));
        }

        // Power-ups advance on local z at the traffic speed. Coins are not moved here except after
        // pickup.
        if(this.gameObject.tag == "Shield" || this.gameObject.tag == "Magnet" || this.gameObject.tag == "Turbo" || this.gameObject.tag == "Timer")
        transform.Translate(0.0f, 0.0f,(trafficCar.Instance.speed * Time.deltaTime));
    }

    void OnTriggerEnter(Collider Other)
    {
        // The coin test is a separate if. The other four tags form an else-if chain, so the Magnet
        // test runs for coins too but cannot match.
        if (this.gameObject.tag == "Coins")
        {
            if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard")
            {
                IsGetCoin = true;
                GamePlayManager.Instance.CoinsCount++;
                Source.PlayOneShot(CoinsCollect);
                // The delay lets the collected coin drift visibly before CoinCall destroys it.
                Invoke("CoinCall",CoinsDestroyTime);
            }
        }

        if (this.gameObject.tag == "Magnet")
        {
            if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard")
            {
                    // PlayerParticles index 0 is used for magnet, 1 for turbo and 2 for shield.
                    // Each replaces the serialized wave field.
                    MagnetWave = Player.GetComponent<PlayerController>().PlayerParticles[0];

                    MagnetWave.SetActive(true);

                    Player.GetComponent<PlayerController>().MagnetCalled();

                    Invoke("MagnetCall", 0.02f);
            }
        }
        else
        {
            if (this.gameObject.tag == "Shield")
            {
                if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard")
                {
                        Invoke("ShieldCall", 0.02f);

                        ShieldWave = Player.GetComponent<PlayerController>().PlayerParticles[2];

                        Player.GetComponent<PlayerController>().ShieldCalled();

                        ShieldWave.SetActive(true);
                }
            }
            else
            {
                if (this.gameObject.tag == "Turbo")
                {
                    if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard")
                    {
                            Invoke("TurboCall", 0.02f);

                            TurboWave = Player.GetComponent<PlayerController>().PlayerParticles[1];

                            Player.GetComponent<PlayerController>().TurboCalled();

                            TurboWave.SetActive(true);
                    } 
                }
                else
                {
                    if (this.gameObject.tag == "Timer")
                    {
                        if(Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard")
                        {
                                // Extends GamePlayManager's countdown. For example, 3.5 s left
                                // becomes 8.5 s.
                                GamePlayManager.Instance.TimeLeft+=5.0f;
                                Invoke("TimerCall", 0.02f);
                        }
                    }
                }
            }
        }
    }

    void TimerCall()
    {
        Destroy(this.gameObject);
    }

    void MagnetCall()
    {
        Destroy(this.gameObject);
    }

    void ShieldCall()
    {
        Destroy(this.gameObject);
    }

    void TurboCall()
    {
        Destroy(this.gameObject);
    }

    void CoinCall()
    {
        Destroy(this.gameObject);
    }
}
