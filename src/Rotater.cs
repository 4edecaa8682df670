/*
 * Spins the object around Vector3.up every frame and can also bob it between two heights. sol
 * picks the spin direction. With degistir on, a coroutine counts whole seconds into
 * elapsedSeconds, and the direction flips once that count passes degistir_sure. With up on, the
 * height moves toward up_limit, then toward low_limit, switching near each one.
 */
using System.Collections;
using UnityEngine;

public class Rotater : MonoBehaviour
{
    public bool sol;
    public bool degistir;
    [Range(0f, 1f)]
    public float speed;
    bool movingUp = true;
    bool countFinished = true;
    [Range(0, 30)]
    public float degistir_sure;
    float elapsedSeconds;
    float rotateSpeed;
    


    [Header("UP-DOWN")]
    public bool up;
    [Range(0, 30)]
    public float up_limit;
    [Range(0, 30)]
    public float low_limit;
    [Range(0, 30)]
    public float up_speed;
    float yPosition;
    private bool movingDown;
    void Start()
    {
        // Bobbing starts from the object's starting height, not from either limit.
        yPosition = transform.position.y;
        rotateSpeed = speed;
    }

    void Update()
    {
        if (degistir == false)
        {
            if (sol == true)
            {
                // The angle per frame is speed × deltaTime × 10, so speed 0.5 gives 5 per second
                // at any frame rate.
                gameObject.transform.RotateAround(Vector3.up, speed * Time.deltaTime * 10);
            }
            else
            {
                gameObject.transform.RotateAround(Vector3.up, -speed * Time.deltaTime * 10);
            }
        }
        else
        {
            if (countFinished)
            {
                StartCoroutine(CountSeconds());
                // Set after StartCoroutine because the coroutine runs up to its first yield inside
                // that call. With degistir_sure 0 it ends there, this line then leaves the flag
                // false for good, and no flip ever happens.
                countFinished = false;
            }
            // The comparison is strict: with degistir_sure 3 the count must reach 4, which happens
            // only when the next coroutine starts after the first one's three seconds.
            if (degistir_sure < elapsedSeconds)
            {
                elapsedSeconds = 0;
                if (sol == true)
                {
                    sol = false;
                }
                else
                {
                    sol = true;
                }
            }
            if (sol == true)
            {
                gameObject.transform.RotateAround(Vector3.up, speed * Time.deltaTime * 10);
            }
            else
            {
                gameObject.transform.RotateAround(Vector3.up, -speed * Time.deltaTime * 10);
            }

        }

        if (up)
        {
            if (movingUp)
            {
                // The step is deltaTime × 0.2 × up_speed, so up_speed 10 moves the object 2 units
                // per second.
                yPosition = Mathf.MoveTowards(yPosition, up_limit, (Time.deltaTime * .2f) * up_speed);
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, yPosition, gameObject.transform.position.z);
                // Switches direction once the object is within 0.02 of the target height.
                if (gameObject.transform.position.y >= up_limit - 0.02f)
                {
                    movingUp = false;
                    movingDown = true;

                }
            }
            else if (movingDown)
            {
                yPosition = Mathf.MoveTowards(yPosition, low_limit, (Time.deltaTime * .2f) * up_speed);
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, yPosition, gameObject.transform.position.z);
                if (gameObject.transform.position.y <= low_limit + 0.02f)
                {
                    movingUp = true;
                    movingDown = false;
                }
            }
        }

    }

    IEnumerator CountSeconds()
    {
        // For a fractional degistir_sure the loop still runs whole iterations, so 2.5 counts three
        // seconds.
        for (int i = 0; i < degistir_sure; i++)
        {
            elapsedSeconds++;
            yield return new WaitForSeconds(1);
        }

        countFinished = true;

    }
}
