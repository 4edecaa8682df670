/*
 * Runs one endless camera shake and weakens it as Player moves away.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeByDistance : MonoBehaviour {

	public GameObject Player;
	public float Distance = 10f;

	CameraShakeInstance _shakeInstance;

	void Start () {
		_shakeInstance = CameraShaker.Instance.StartShake(2f, 14f, 0f);
	}

	void Update () {
		float dist = Vector3.Distance(Player.transform.position, this.transform.position);
		// A dist of 5 with Distance 10 gives 0.5; a dist of 10 or more gives 0.
		_shakeInstance.ScaleMagnitude = 1f - Mathf.Clamp01(dist / Distance);
	}
}
