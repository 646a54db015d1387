using UnityEngine;

/// <summary>
/// Same upward motion as obstacles; a power-up restores 10 shield.
/// </summary>
public class PowerUpMove : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        var gameSpeed = GameplayManager.Instance.GetGameSpeed();
        transform.position += Vector3.up * gameSpeed * Time.deltaTime;
    }
    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Power-ups that leave the screen give no score.
        if (collider.tag == "remover")
        {
            Destroy(gameObject);
        }
        if (collider.tag == "Player")
        {
            collider.GetComponent<PlayerController>().IncreaseHealth(10);
            FindAnyObjectByType<AudioManager>().PlaySFX((int)SoundType.powerUpCollide);
            Destroy(gameObject);
        }
    }
}
