using UnityEngine;

public class GladiatorAttack : MonoBehaviour
{
    /// <summary>
    /// Not read in this script.
    /// </summary>
    public Collider2D swordCollider;  // Assign Sword Collider

    public float damage = 10f;  // Sets damage to 10
    public float knockbackForce = 25f;  // Knockback Force

    void OnTriggerEnter2D(Collider2D collider)
    {
        IDamageable damageable = collider.GetComponent<IDamageable>();

        // Check if what we hit has the IDamageable interface and that it is the player
        if (damageable != null && collider.tag == "Player")
        {
            // Pushes the player away from the sword along the line between their centres, with
            // length knockbackForce.
            Vector2 knockback = (collider.transform.position - transform.position).normalized * knockbackForce;
            damageable.OnHit(damage, knockback);
        }
        else
        {
            // Also logs when a damageable non-player is hit.
            Debug.LogWarning("Collider does not implement IDamageable");
        }
    }
}
