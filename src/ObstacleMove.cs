/*
 * Moves an obstacle upward at the shared game speed and destroys it on contact. Reaching a remover
 * awards 20 score; hitting the player costs 10 shield.
 */
using UnityEngine;

public class ObstacleMove : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        var gameSpeed = GameplayManager.Instance.GetGameSpeed();
        // The speed is read every frame, so setting it to zero halts the obstacle at once.
        transform.position += Vector3.up * gameSpeed * Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "remover")
        {
            GameplayManager.Instance.IncreaseScore(20);
            Destroy(gameObject);
        }
        if (collider.tag == "Player")
        {
            // Hitting the player costs 10 shield.
            collider.GetComponent<PlayerController>().TakeDamage(10);
            FindAnyObjectByType<AudioManager>().PlaySFX((int)SoundType.obstacleCollide);
            Destroy(gameObject);
        }
    }
}
