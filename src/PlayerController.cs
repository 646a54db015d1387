/*
 * Moves the player sideways from touch input, keeps its shield value, and ends the run either by
 * death when the shield reaches zero or by landing on the ground. The body stays static until
 * GameplayManager's countdown or a fatal hit makes it dynamic. The shield value is pushed to the
 * MenuManager every frame.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private Rigidbody2D playerRb;
    private Animator playerAnim;
    private bool is_dead = false;
    public float move_speed = 5f;
    private float moveDirection = 0;


    public float shield_strenght = 100f;

    private float x_min = -7.25f;
    private float x_max = 7.25f;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        playerAnim = gameObject.GetComponent<Animator>();
        playerRb = gameObject.GetComponent<Rigidbody2D>();
        // A static body keeps gravity from pulling the player down during the run.
        playerRb.bodyType = RigidbodyType2D.Static;
    }

    // Update is called once per frame
    void Update()
    {
        if (is_dead)
        {
            return;
        }
        var move_x = move_speed * moveDirection * Time.deltaTime;
        // calculating new position
        Vector3 pos = transform.position;

        pos.x += move_x;
        // Clamping keeps the player within x from -7.25 to 7.25; at speed 5 and a 0.02 s frame it
        // moves 0.1 units.
        pos.x = Mathf.Clamp(pos.x, x_min, x_max);
        transform.position = pos;
        var menuManager = FindAnyObjectByType<MenuManager>();
        if (menuManager)
        {
            menuManager.SetHpText(this.shield_strenght);
        }
    }

    public void Land()
    {
        playerAnim.SetTrigger("land");
    }
    /// <summary>
    /// An id of 0 stops, 1 moves right and 2 moves left; any other id changes nothing.
    /// </summary>
    public void OnMoveTouchInput(int touchId)
    {
        var audioMan = FindAnyObjectByType<AudioManager>();
        switch (touchId)
        {
            case 0:
                moveDirection = 0;
                playerAnim.SetBool("isGoingLeft", false);
                playerAnim.SetBool("isGoingRight", false);
                break;

            case 1:
                moveDirection = 1;
                playerAnim.SetBool("isGoingRight", true);
                playerAnim.SetBool("isGoingLeft", false);
                audioMan.PlaySFX((int)SoundType.move);
                break;
            case 2:
                moveDirection = -1;
                playerAnim.SetBool("isGoingLeft", true);
                playerAnim.SetBool("isGoingRight", false);
                audioMan.PlaySFX((int)SoundType.move);

                break;
        }
    }

    public void TakeDamage(float damage)
    {
        this.shield_strenght -= damage;
        // With 100 shield and hits of 10, the tenth hit reaches 0 and kills. Disabling
        // GameplayManager stops its countdown, so it cannot later trigger the landing.
        if (this.shield_strenght <= 0)
        {
            this.is_dead = true;
            GameplayManager.Instance.SetGameSpeed(0f);
            GameplayManager.Instance.enabled = false;
            playerRb.bodyType = RigidbodyType2D.Dynamic;
            playerAnim.SetTrigger("die");
            var menuManager = FindAnyObjectByType<MenuManager>();
            if (menuManager)
            {
                menuManager.SetEndMenu();
            }
        }
    }

    public void IncreaseHealth(float health)
    {
        // There is no upper bound, so the shield can rise above its start value.
        this.shield_strenght += health;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            FindAnyObjectByType<AudioManager>().PlaySFX((int)SoundType.landing);
            FindAnyObjectByType<MenuManager>().SetWinMenu();
        }
    }
}
