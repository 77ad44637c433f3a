/*
 * Applies damage and a knockback push to any collider with an IDamageable component that enters
 * this trigger, and can place the sword on either side of its parent.
 */
using UnityEngine;

public class SwordAttack : MonoBehaviour
{
    public float damage = 3f;
    public Collider2D swordCollider;

    public Vector3 faceRight;
    public Vector3 faceLeft;

    public float xpos = 1.57f;
    public float ypos = -0.56f;
    public float knockbackFroce = 50f;

    void Start()
    {
        // Built once in Start, so changing xpos or ypos afterwards does not update these offsets.
        faceRight = new Vector3(xpos, ypos, 0);
        faceLeft = new Vector3(-xpos, ypos, 0);
    }
    private void IsFacingRight(bool isFacingRight)
    {
        if (isFacingRight)
        {
            gameObject.transform.localPosition = faceRight;
        }
        else
        {
            gameObject.transform.localPosition = faceLeft;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {

        // Check if the other object implements IDamageable
        IDamageable damageable = collider.GetComponent<IDamageable>();

        if (damageable != null)
        {
            // Knockback points from the sword to the target: sword at (0,0) and target at (3,4)
            // give direction (0.6,0.8), times 50 yields (30,40).
            Vector3 parentPos = gameObject.GetComponent<Transform>().position;
            // Define knockback direction and strength
            Vector2 knockback = ((Vector2)(collider.gameObject.transform.position - parentPos)).normalized * knockbackFroce;
            damageable.OnHit(damage, knockback);
        }
        else
        {
            Debug.LogWarning("Collider does not implement IDamageable");
        }
    }

}
