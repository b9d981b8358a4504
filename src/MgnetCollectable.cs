using UnityEngine;

public class MgnetCollectable : MonoBehaviour {

    private Vector3 NewPos;
    Transform CoinTrans;

    public Transform Player;

    [SerializeField] bool testMagnet;
    // Use this for initialization
    void Awake () {
        CoinTrans = gameObject.transform;
        // Fails with a null reference if no object named Player exists.
        Player = GameObject.Find("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
        
    }
}
