using UnityEngine;

/// <summary>
/// Once the run starts, puts a car from TrafficCars on the road SpawnDistance ahead of the player
/// every SpawnInterval seconds.
/// </summary>
public class TrafficGenerator : MonoBehaviour {

    public static TrafficGenerator Instance;

    public bool IsGameStarted;
    public bool IsBoosted;

    public GameObject[] TrafficCars;
    public float SpawnInterval;
    public float SpawnDistance;

    GameObject Player;
    float SinceLastCar;

    // Use this for initialization
    void Start () {
        Instance = this;
        IsGameStarted = false;
        IsBoosted = false;
        Player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update () {
        if (IsGameStarted)
        {
            SinceLastCar += Time.deltaTime;
            if (SinceLastCar >= SpawnInterval)
            {
                SinceLastCar = 0.0f;
                GameObject car = Instantiate(TrafficCars[Random.Range(0, TrafficCars.Length)]);
                // Within the x range that PlayerController keeps the player's steering in.
                car.transform.position = new Vector3(Random.Range(-215.0f, -203.0f), car.transform.position.y, Player.transform.position.z + SpawnDistance);
            }
        }
    }
}
