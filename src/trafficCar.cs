using UnityEngine;

/// <summary>
/// A traffic car: drives forward on z at its speed, which the pickups also move at, and counts each
/// hit by the player for the car-hit missions.
/// </summary>
public class trafficCar : MonoBehaviour {

    public static trafficCar Instance;

    public float speed;

    // Use this for initialization
    void Start () {
        Instance = this;
    }

    // Update is called once per frame
    void Update () {
        transform.Translate(0.0f, 0.0f, speed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider Other)
    {
        if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard")
        {
            PlayerController.carHits++;
        }
    }
}
