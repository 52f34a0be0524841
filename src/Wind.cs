/*
 * Scrolls a wind sprite left 0.25 units per physics step. Once it lies a full sprite width past
 * backgroundLeftEdge, it jumps to one width right of that edge. Objects inside its trigger are
 * pushed left.
 */
using UnityEngine;

public class Wind : MonoBehaviour
{

    [SerializeField]
    float backgroundLeftEdge;

    float spriteWidth;
    float swapXPos;
    float yPos;

    void Awake()
    {
        SpriteRenderer windSprite = this.GetComponent<SpriteRenderer>();
        spriteWidth = windSprite.size.x * this.transform.lossyScale.x;

        swapXPos = backgroundLeftEdge - spriteWidth;
        yPos = this.transform.position.y;
    }

    void FixedUpdate()
    {
        if (this.transform.position.x <= swapXPos)
        {
            // Example: with the edge at -10 and width 4, the swap happens at x <= -14, and the
            // sprite lands at -6 and then -6.25 in the same step.
            this.transform.position = new Vector3(backgroundLeftEdge + spriteWidth, yPos, 0);
            this.transform.position = new Vector3(this.transform.position.x - 0.25f, yPos, 0);
        }
        else
        {
            this.transform.position = new Vector3(this.transform.position.x - 0.25f, yPos, 0);
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // The push is 0.075 units per physics step along the other object's own left axis.
        other.transform.Translate((Vector2.left * 0.075f));
    }
}
