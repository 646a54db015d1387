/*
 * Scrolls a background upward at 35% of the game speed and, once it reaches startY, snaps it back
 * to endY, a jump of 28.8 units by default.
 */
using UnityEngine;

public class RepeatingBG : MonoBehaviour
{
    public float endY = -10f;
    public float startY = 18.8f;

    void LateUpdate()
    {
        var bgSpeed = GameplayManager.Instance.GetGameSpeed() * 0.35f;
        transform.Translate(Vector2.up * bgSpeed * Time.deltaTime);
        if (this.transform.position.y >= startY)
        {
            Vector2 pos = new Vector2(transform.position.x, this.endY);
            transform.position = pos;
        }
    }
}
