using UnityEngine;

/// <summary>
/// Has no behaviour; only objects tagged "remover" matter to the movers.
/// </summary>
public class ObstacleRemover : MonoBehaviour
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
