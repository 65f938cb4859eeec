/*
 * Keeps its object spinning around the y axis at 100 degrees per second, starting from the
 * rotation it has when the object starts.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    private Vector3 angle;
    // Start is called before the first frame update
    void Start()
    {
        angle = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        angle.y += Time.deltaTime * 100f;
        transform.eulerAngles = angle;
    }
}
