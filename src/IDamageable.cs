using UnityEngine;

/// <summary>
/// Anything that sword hits and traps can damage and push.
/// </summary>
public interface IDamageable
{
    void OnHit(float damage, Vector2 knockback);
}
