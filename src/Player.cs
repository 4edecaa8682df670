/*
 * Controls the ball. A tap or click that is not over UI wakes the Rigidbody and kicks it upward,
 * and the first hit on layer 9 or layer 8 smashes it. Both kinds of hit hide the container, spawn
 * the smash effect, play the blast sound and shake the camera, then after one second open the
 * level-complete or level-fail panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Player : MonoBehaviour
{
    public bool BallAlive=true;
    public GameObject container;
    public GameObject smashPrefab;
    GameObject smashObject;

    Rigidbody rb;
    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }
    void Update()
    {
        if(Input.GetMouseButtonDown(0) && !IsClickOnUIElement())
        {
            // The body stays kinematic until the first tap, so it does not move before the player
            // acts.
            rb.isKinematic = false;
            // The impulse is 10 × fixedDeltaTime × 100 upward, for example 20 at a fixedDeltaTime
            // of 0.02, and it is added again on every tap.
            rb.AddForce(Vector3.up*10*Time.fixedDeltaTime*100,ForceMode.Impulse);
        }      
    }


    private void OnCollisionEnter(Collision other)
    {
        // BallAlive makes the smash happen only once; any later contacts are ignored.
        if (!BallAlive)
        {
            return;
        }

        if (other.gameObject.layer == 9)
        {
            container.SetActive(false);
            smashObject = Instantiate(smashPrefab, transform.position, Quaternion.identity);
            BallAlive = false;
            AudioManager.Instance.PlayBlastClip();
            EZCameraShake.CameraShaker.Instance.Shake(EZCameraShake.CameraShakePresets.Bump);
            // Invoke looks the method up by its string name, so renaming CompleteLevel or
            // LevelFail requires renaming these strings too.
            Invoke("CompleteLevel", 1f);
            return;
        }
        if(other.gameObject.layer == 8)
        {
            container.SetActive(false);
            smashObject = Instantiate(smashPrefab, transform.position, Quaternion.identity);
            BallAlive = false;
            AudioManager.Instance.PlayBlastClip();
            EZCameraShake.CameraShaker.Instance.Shake(EZCameraShake.CameraShakePresets.Bump);
            Invoke("LevelFail", 1f);
        }
    }

    void LevelFail()
    {
        UIManager.Instance.OpenLevelFailPanel();

    }
    void CompleteLevel()
    {
        UIManager.Instance.OpenLevelCompletePanel();
    }

    private bool IsClickOnUIElement()
    {
        if (Application.isEditor)
            return EventSystem.current.IsPointerOverGameObject();
        else
            return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);

    }
}
