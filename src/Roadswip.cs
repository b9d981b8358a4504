/*
 * When an object tagged "Player" enters this trigger, otherRoadBlock moves BlockDistance along its
 * own z axis.
 */
using UnityEngine;

public class Roadswip : MonoBehaviour {

    public GameObject otherRoadBlock;
    public float BlockDistance;

	void OnTriggerEnter (Collider col) {
        if (col.gameObject.tag == "Player")
        {
            print("Road Change");
            change();
        }   
    }

    public void change()
    {
        otherRoadBlock.transform.Translate(0f, 0f, BlockDistance);
    }
}
