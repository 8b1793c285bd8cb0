using UnityEngine;

// On each target, star and diamond: passed once the plane enters its trigger
public class TriggerTarget : MonoBehaviour {
	[HideInInspector]
	public bool passed = false;

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "Player") {
			passed = true;
		}
	}
}
