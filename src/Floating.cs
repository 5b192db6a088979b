using UnityEngine;

/// <summary>
/// Bobs the object vertically around its starting height; x and z stay fixed at their starting
/// values.
/// </summary>
public class Floating : MonoBehaviour
{
    public float amplitude = 0.3f;
    public float speed = 2f;
    private float tempVal;
    private Vector3 tempPos;

    // Start is called before the first frame update
    void Start()
    {
        tempVal = transform.position.y;
        tempPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Offset ranges from -amplitude to +amplitude; with speed 2 one full cycle takes about
        // 3.14 seconds.
        tempPos.y = tempVal + amplitude * Mathf.Sin(speed * Time.time);
        transform.position = tempPos; 
    }
}
