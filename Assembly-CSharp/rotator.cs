/*
 * Spins this object continuously around direction, or swings it back and forth about Z.
 */
using UnityEngine;

[System.Serializable]
public class rotator : MonoBehaviour
{
    public Vector3 direction = new Vector3(0, 1, 0);
    public float speed = 1f;
    public float radius = 30f;

    public bool swing = false;
    private bool phaseRight = false;

    public virtual void Start()
    {

    }

    public virtual void Update()
    {
        if (swing == false)
            transform.Rotate(direction * Time.deltaTime * speed);
        else
        {

            if (phaseRight)
                transform.Rotate(Vector3.back * Time.deltaTime * speed);
            else
                transform.Rotate(Vector3.back * -Time.deltaTime * speed);

            // The direction flips inside 10-degree windows. With radius 30, a z between 335 and
            // 345 starts increasing rotation and a z between 15 and 25 starts decreasing rotation,
            // so the object swings about 15 degrees either side of zero.
            if (transform.eulerAngles.z < 360 - radius / 2
            && transform.eulerAngles.z > 350 - radius / 2)
                phaseRight = false;
            else if (transform.eulerAngles.z > radius / 2
            && transform.eulerAngles.z < 10 + radius / 2)
                phaseRight = true;
        }
    }
}
