/*
 * Pulls every collider on the Coins layer within 10 units of this object toward it. Start and
 * Update do nothing, so the pull happens only on each call to magneticCoins.
 */
using UnityEngine;

public class CoinsCollection : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
            
    }

    public void magneticCoins()
    {
            
        float maxSpeed = 100;
        float Radius = 10;

        int coinsLayer = LayerMask.NameToLayer("Coins");
        Vector3 myPos = gameObject.transform.position;

        Collider[] coins = Physics.OverlapSphere(myPos, Radius,1 << coinsLayer);

        foreach(Collider coin in coins)
        {
            Vector3 coinPos = coin.transform.position;
            float dist = Vector3.Distance(myPos, coinPos);

            if(dist < Radius)
            {
                // The step grows as a coin gets closer. At dist 5 it is 100 × (10/5) = 200 units
                // per second of frame time. MoveTowards stops at myPos rather than passing it.
                coin.transform.position = Vector3.MoveTowards(coinPos, myPos, Time.deltaTime*maxSpeed *(Radius/dist));
            }
        }
    }
}
