/*
 * A checkpoint: touching it moves the cube 2000 units ahead on z, resets the run timer and plays
 * the timer notice animation.
 */
using UnityEngine;

public class CubeTrigger : MonoBehaviour {

    public GameObject TimeResestNotif;

    void OnTriggerEnter(Collider Other)
    {
        if (Other.gameObject.tag == "Player" || Other.gameObject.tag == "PlayerGuard")
        {
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 2000.0f);
            GamePlayManager.Instance.TimeReset();
            TimeResestNotif.GetComponent<Animation>().Play("TimerAnim");
        }
    }
}
