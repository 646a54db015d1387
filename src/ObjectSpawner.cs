using UnityEngine;

/// <summary>
/// Picks spawn positions inside the four-cornered area set by the point transforms.
/// </summary>
public class ObjectSpawner : MonoBehaviour
{
    public Transform point1;
    public Transform point2;
    public Transform point3;
    public Transform point4;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public Vector3 GetRandomPoint()
    {
        float t = Random.value;
        float s = Random.value;
        float k = Random.value;


        // Points on the two edges are blended by a third random factor; the result is not uniform
        // over the area.
        Vector3 end = Vector3.Lerp(point3.position, point4.position, s);


        Vector3 down = Vector3.Lerp(point1.position, point2.position, t);
        
        return Vector3.Lerp(down, end, k);
    }
}
