/*
 * Fades a reusable camera shake in when a Player-tagged collider enters the trigger, and out when
 * it leaves.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeOnTrigger : MonoBehaviour {

	CameraShakeInstance _shakeInstance;
	
	void Start () {
		_shakeInstance = CameraShaker.Instance.StartShake(2f, 15f, 2f);
		_shakeInstance.StartFadeOut(0f);
		// Keeps the silenced instance so later entries can fade it back in.
		_shakeInstance.DeleteOnInactive = false;
	}
	
	void OnTriggerEnter(Collider c) {
		if(c.CompareTag("Player")) {			
			_shakeInstance.StartFadeIn(1f);
		}
	}
	
	void OnTriggerExit(Collider c) {
		if(c.CompareTag("Player")) {
			_shakeInstance.StartFadeOut(3f);
		}
	}
}
