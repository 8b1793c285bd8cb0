/*
 * Tracks the plane body's flight state through Unity trigger and collision callbacks, keeping
 * flags on a static instance that Awake sets so other scripts can read them. Tagged triggers set
 * started, finish and inLandingArea, and leaving the ground trigger clears landing. Hitting a
 * "LostCollider" spawns the nuke at the first contact, switches the camera, plays the lost sound
 * and sets lostAirplan.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour {

    public GameObject nukePrefab;
    public bool started = true;
    public bool finish = false;
    public bool inLandingArea = false;
	public bool lostAirplan = false;
    
    public static BodyTrigger instanceBodyTrigger;
    public AudioClip lostSound;
    void Start()
    {
		// Start runs after Awake has set the instance, so this resets started to false even though
		// its field default is true.
		instanceBodyTrigger.finish = false;
        instanceBodyTrigger.started = false;
    }

	// Use this for initialization
	void Awake () {
		instanceBodyTrigger = this;
	}

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "GroundTrigger")
        {
			instanceBodyTrigger.inLandingArea = false;
        }
    }
	void OnCollisionEnter(Collision collision)
{
    if (collision.gameObject.tag == "LostCollider"){
        GameObject nuke = Instantiate(nukePrefab, collision.contacts[0].point, Quaternion.Euler(Vector3.zero)) as GameObject;
        nuke.transform.LookAt(GameObject.Find("MainCamera").transform.position);
		GameObject.Find("MainCamera").GetComponent<AirPlaneCamera>().SwitchNuke();
        audio.clip = lostSound;
        audio.Play();
        audio.loop = false;
        instanceBodyTrigger.lostAirplan = true;
        print("Lost Airplan");
    }
}
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "GroundTrigger")
        {
			instanceBodyTrigger.inLandingArea = true;
            print("GroundTrigger");
        }
        else if (other.gameObject.tag == "StartTrigger")
        {
			// Started and finish latch, so only the first entry flips and prints.
			if (instanceBodyTrigger.started == false)
            {
				instanceBodyTrigger.started = true;
                print("StartTrigger");
            }
        }
        else if (other.gameObject.tag == "Finish")
        {
			if (instanceBodyTrigger.finish == false)
            {
				instanceBodyTrigger.finish = true;
                print("FinishTrigger");
            }
        }
    }
}
