/*
 * Runs a level's countdown each frame. About every 15 seconds it speeds the game up and shortens
 * spawn intervals, in the last three seconds it stops every spawner once, and at zero it halts
 * movement and lets the player fall onto the now-active platform. Other scripts read the speed and
 * add score through the static Instance.
 */
using UnityEngine;

public class GameplayManager : MonoBehaviour
{
    public static GameplayManager Instance;

    [SerializeField] private float gameSpeed = 1f;
    [SerializeField] private float maximum_time = 300f;
    [SerializeField] private GameObject platform;
    [SerializeField] private Rigidbody2D playerRb;
    [SerializeField] private float score = 0;


    private bool is_stopped_spawning = false;



    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        platform.SetActive(false);
    }
    void Update()
    {
        maximum_time -= Time.deltaTime;
        // True on the frame the timer passes a multiple of 15, because the remainder then drops
        // below that frame's step; speed then grows 15%, e.g. from 1 to 1.15.
        if (maximum_time % 15 <= Time.deltaTime)
        {
            gameSpeed += gameSpeed * 0.15f;
            var spawners = FindObjectsByType<ObstacleSpawner>(FindObjectsSortMode.InstanceID);
            foreach (var spawner in spawners)
            {
                spawner.spawn_duration -= spawner.spawn_duration * 0.15f;
            }
        }

        if (maximum_time <= 3f && !is_stopped_spawning)
        {
            var spawners = FindObjectsByType<ObstacleSpawner>(FindObjectsSortMode.InstanceID);
            foreach (var spawner in spawners)
            {
                spawner.isSpawning = false;
            }
            is_stopped_spawning = true;
        }
        var menuManager = FindAnyObjectByType<MenuManager>();
        if (maximum_time <= 0)
        {
            SetGameSpeed(0);
            platform.SetActive(true);
            playerRb.bodyType = RigidbodyType2D.Dynamic;
            playerRb.GetComponent<PlayerController>().Land();
        }
        if (menuManager)
        {
            menuManager.SetScore(this.score);
        } 
    }

    public float GetGameSpeed() => gameSpeed;

    public void SetGameSpeed(float value) => gameSpeed = value;
    public void IncreaseScore(float amount) => this.score += amount;
}
