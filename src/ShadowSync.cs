using UnityEngine;

/// <summary>
/// Copies the player's sprite every frame so the shadow tracks animation frames.
/// </summary>
public class ShadowSync : MonoBehaviour
{
    public SpriteRenderer playerSpriteRenderer; // Reference to the player's SpriteRenderer
    private SpriteRenderer shadowSpriteRenderer; // Reference to the shadow's SpriteRenderer
    private Vector3 originalShadowScale; // Store the original scale of the shadow

    void Start()
    {
        this.shadowSpriteRenderer = GetComponent<SpriteRenderer>(); // Get the shadow's SpriteRenderer
        // Captured once so flipping mirrors from the start scale rather than compounding each
        // frame.
        this.originalShadowScale = transform.localScale; // Store the original scale of the shadow
    }

    void Update()
    {
        // Match the shadow's sprite with the player's current sprite every frame
        this.shadowSpriteRenderer.sprite = this.playerSpriteRenderer.sprite;

        // Check if the player's sprite is flipped on the X-axis
        if (playerSpriteRenderer.flipX)
        {
            // A flipped sprite is mirrored via negative X scale, since the shadow copies only the
            // sprite, not the flipX flag.
            transform.localScale = new Vector3(-originalShadowScale.x, originalShadowScale.y, originalShadowScale.z);
        }
        else
        {
            transform.localScale = originalShadowScale; // Reset to original scale if not flipped
        }
    }


}
