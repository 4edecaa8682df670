using System.Collections;
using UnityEngine;

public class Rotater : MonoBehaviour
{
    public bool sol;
    public bool degistir;
    [Range(0f, 1f)]
    public float speed;
    bool flag1 = true;
    bool degree = true;
    [Range(0, 30)]
    public float degistir_sure;
    float surfaceDegree;
    float rotateSpeed;
    


    [Header("UP-DOWN")]
    public bool up;
    [Range(0, 30)]
    public float up_limit;
    [Range(0, 30)]
    public float low_limit;
    [Range(0, 30)]
    public float up_speed;
    float YAxix;
    private bool flag2;
    void Start()
    {
        YAxix = transform.position.y;
        rotateSpeed = speed;
    }

    void Update()
    {
        if (degistir == false)
        {
            if (sol == true)
            {
                gameObject.transform.RotateAround(Vector3.up, speed * Time.deltaTime * 10);
            }
            else
            {
                gameObject.transform.RotateAround(Vector3.up, -speed * Time.deltaTime * 10);
            }
        }
        else
        {
            if (degree)
            {
                StartCoroutine(Surfacearound());
                degree = false;
            }
            if (degistir_sure < surfaceDegree)
            {
                surfaceDegree = 0;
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
            if (flag1)
            {
                YAxix = Mathf.MoveTowards(YAxix, up_limit, (Time.deltaTime * .2f) * up_speed);
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, YAxix, gameObject.transform.position.z);
                if (gameObject.transform.position.y >= up_limit - 0.02f)
                {
                    flag1 = false;
                    flag2 = true;

                }
            }
            else if (flag2)
            {
                YAxix = Mathf.MoveTowards(YAxix, low_limit, (Time.deltaTime * .2f) * up_speed);
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, YAxix, gameObject.transform.position.z);
                if (gameObject.transform.position.y <= low_limit + 0.02f)
                {
                    flag1 = true;
                    flag2 = false;
                }
            }
        }

    }

    IEnumerator Surfacearound()
    {
        for (int i = 0; i < degistir_sure; i++)
        {
            surfaceDegree++;
            yield return new WaitForSeconds(1);
        }

        degree = true;

    }
}
