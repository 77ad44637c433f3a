/*
 * Hurts only colliders tagged Player that carry an IDamageable, pushing them away from the trap
 * with a knockback of length knockbackForce.
 */
using UnityEngine;

public class Traps : MonoBehaviour
{
    public float damage = 10f;
    public float knockbackForce = 25f;
    private void OnTriggerEnter2D(Collider2D collider) {
        IDamageable damageable = collider.GetComponent<IDamageable>();

        // Other tags are ignored silently, so the warning below fires only for a Player lacking
        // IDamageable.
        if(collider.CompareTag("Player")){
            if (damageable != null) 
            {
                Vector3 parentPos = gameObject.GetComponent<Transform>().position;
                // Define knockback direction and strength
                Vector2 knockback = ((Vector2)(collider.gameObject.transform.position-parentPos)).normalized * knockbackForce;
                damageable.OnHit(damage, knockback);
            }
            else
            {
                Debug.LogWarning("Collider does not implement IDamageable");
            }
        }
    }
}
