using UnityEngine;

/// <summary>
/// Spawns a random obstacle prefab at a random point each time spawn_duration elapses.
/// </summary>
public class ObstacleSpawner : MonoBehaviour
{
    public float spawn_duration = .5f;
    public bool isSpawning = true;
    private ObjectSpawner spawner;
    public GameObject[] obstacle_instance;

    private float elapsed_spawn_time;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        spawner = FindObjectOfType<ObjectSpawner>();
        elapsed_spawn_time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isSpawning)
        {
            return;
        }
        
        // The timer resets to zero instead of subtracting, so leftover time is lost and real
        // intervals run slightly long.
        if (elapsed_spawn_time >= spawn_duration)
        {
            // The array must not be empty, or indexing throws.
            var index = Random.Range(0, this.obstacle_instance.Length);
            GameObject.Instantiate(this.obstacle_instance[index], spawner.GetRandomPoint(), Quaternion.identity);

            elapsed_spawn_time = 0f;
        }
        elapsed_spawn_time += Time.deltaTime;
    }
}
