/*
 * Each left Shift press starts a one-off camera shake at full strength at once, fading out over
 * FadeOutTime.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeOnKeyPress : MonoBehaviour {
	public float Magnitude = 2f;
	public float Roughness = 10f;
	public float FadeOutTime = 5f;

	void Update () {
		if (Input.GetKeyDown (KeyCode.LeftShift)) {
			CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0f, FadeOutTime);
		}
	}
}
