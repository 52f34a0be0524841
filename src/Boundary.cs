/*
 * Ends the game when a non-invincible bird or egg enters this trigger, and can also hide the
 * object that left the play area.
 */
using UnityEngine;

public class Boundary : MonoBehaviour
{
    [SerializeField] private bool deactivateOutOfBoundsGameObject = true;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        string tag = collider.gameObject.tag;

        if (tag == "Player" || tag == "Egg")
        {
            // Objects tagged Player or Egg are checked for a Bird first, then an Egg; if neither
            // component is present, nothing happens.
            Bird bird = collider.GetComponent<Bird>();
            if (bird != null)
            {
                // Invincible objects pass through without ending the game.
                if (!bird.Invincible)
                {
                    GameController.instance.EndGame();
                    if (deactivateOutOfBoundsGameObject) collider.gameObject.SetActive(false);
                }
            }
            else
            {
                Egg egg = collider.GetComponent<Egg>();
                if (egg != null)
                {
                    if (!egg.Invincible)
                    {
                        GameController.instance.EndGame();
                        if (deactivateOutOfBoundsGameObject) collider.gameObject.SetActive(false);
                    }
                }
            }

        }
    }
}
