using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chases the player, attacks while the player is inside its trigger, and reports its death to the
/// LeverController.
/// </summary>
public class Enemy : MonoBehaviour, IDamageable
{
    private Animator animator;
    private Rigidbody2D rb;
    private Transform player;
    [SerializeField] private HealthBar healthBar;
    private Camera mainCamera;
    public float maxHealth = 100f;       // Set maximum health of the enemy
    public float _health = 100f;       // Set current health of the enemy at the beginning to 100
    private bool isPlayerInRange = false;
    private bool isAttacking = false;
    private bool isKnockedBack = false;
    private Coroutine attackRoutine;  // The running attack loop
    public float moveSpeed = 3.5f;         // Set enemy move speed
    public float attackCooldown = 1.5f;    // Set cooldown between attacks
    private LeverController leverController;
    private bool isAlive = true;
    private bool isTargetable = true;  // Is initially targetable
    public Transform swordHitbox;
    private bool facingDirection = false;
    /// <summary>
    /// Local sword hitbox offsets, mirrored on x for each facing direction.
    /// </summary>
    private Vector3 faceRight = new Vector3(1.57f, -0.56f, 0.0f);
    private Vector3 faceLeft = new Vector3(-1.57f, -0.56f, 0.0f);
    [SerializeField] private SpriteRenderer spriteRenderer;

    public float Health
    {
        get { return _health; }

        set
        {
            // The Hit trigger fires only when health drops, not when it is raised or set to the
            // same value.
            if (value < _health)
            {
                animator.SetTrigger("Hit");
            }
            _health = value;

            // Death runs again on every further set at or below 0. OnHit stops this through its
            // isAlive check, but direct writes to Health do not.
            if (_health <= 0)
            {
                Death();
            }
            healthBar.SetHealth(_health);
        }
    }

    public bool Targetable
    {
        get { return isTargetable; }
        set
        {
            isTargetable = value;
            // Turning off simulation also stops this body's trigger and collision callbacks.
            rb.simulated = value;  // Enables physics processing only when targetable
        }
    }

    void Start()
    {
        GameObject mainCameraObject = GameObject.Find("Camera"); // Exact name of the camera object
        if (mainCameraObject != null)
        {
            mainCamera = mainCameraObject.GetComponent<Camera>();
        }
        else
        {
            Debug.LogError("Camera not found! Make sure the camera is named 'Camera' in the scene.");
        }

        // Runs before the component lookups below, so the health bar never touches the animator or
        // rigidbody here.
        InitializeHealthBar();

        leverController = Object.FindObjectOfType<LeverController>();
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        // Throws if no object is tagged "Player".
        player = GameObject.FindGameObjectWithTag("Player").transform;

        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // A dead or untargetable enemy neither moves nor updates its health bar position.
        if (!isAlive || !isTargetable)
        {
            return;
        }

        if (!isPlayerInRange && isAlive && !isKnockedBack)
        {
            MoveTowardsPlayer();
        }

        UpdateHealthBarPosition();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && isTargetable)
        {
            isPlayerInRange = true;
            StartAttack();
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isPlayerInRange = false;  // No longer player in range
            StopAttack();             // Angriff beenden
        }
    }

    void MoveTowardsPlayer()
    {
        if (!player.GetComponent<PlayerController>().Targetable)
        {
            rb.velocity = Vector2.zero;
            animator.SetBool("IsMoving", false);
            return;
        }
        animator.SetBool("IsMoving", true);  // Set Idle to false

        Vector2 direction = (player.position - transform.position).normalized;
        rb.velocity = direction * moveSpeed;

        // When x is exactly zero the previous facing is kept.
        if (direction.x > 0)
        {
            this.facingDirection = true;
            this.spriteRenderer.flipX = true;
            
        }
        else if (direction.x < 0)
        {
            this.facingDirection = false;
            this.spriteRenderer.flipX = false;
        }
        IsFacingRight(facingDirection);
    }

    void IsFacingRight(bool facingDirection)
    {
        if (facingDirection)
        {
            this.swordHitbox.transform.localPosition = faceRight;
            
            
        }
        else
        {
            this.swordHitbox.transform.localPosition = faceLeft;
        }
    }

    void StartAttack()
    {
        if (isAttacking || !player.GetComponent<PlayerController>().Targetable)
        {
            return; // Do not start another attack if already attacking
        }
        attackRoutine = StartCoroutine(AttackPlayer());
    }

    void StopAttack()
    {
        isAttacking = false;      // Reset damage indicator
        if (attackRoutine != null)
        {
            StopCoroutine(attackRoutine);  // End the attack loop, so coming back in range starts only one
        }
    }

    /// <summary>
    /// Loops every attackCooldown seconds by starting itself again while the player stays in range.
    /// </summary>
    IEnumerator AttackPlayer()
    {
        if (isAttacking)
        {
            yield break;
        }
        isAttacking = true;
        rb.velocity = Vector2.zero;
        animator.SetBool("IsMoving", false);  // Set Is Moving at end of movement to false
        animator.SetTrigger("Attack");
        yield return new WaitForSeconds(attackCooldown); // enable Attack CD to refresh Attack animation

        isAttacking = false;

        //new attack only when Player still in range
        if (isPlayerInRange)
        {
            attackRoutine = StartCoroutine(AttackPlayer());
        }

        
    }

    public void Death()
    {
        isAlive = false;
        // Goes through the property so physics is turned off as well.
        Targetable = false;
        animator.SetBool("IsAlive", false);  // Set IsAlive to false
        rb.velocity = Vector2.zero;          // Stop moving

        HideHealthBar();

        // Notify leverController that the enemy is defeated
        leverController.EnemyDefeated();
    }

    public void OnHit(float damage, Vector2 knockback)
    {
        if (!isAlive) return;

        Health -= damage;  // Decrease Health
        // A zero-damage hit or a zero vector gives no knockback.
        if (damage > 0 && knockback != Vector2.zero)
        {
            StartCoroutine(ApplyKnockback(knockback));
        }

    }
    private IEnumerator ApplyKnockback(Vector2 knockback)
    {
        // For 0.2 s Update stops steering, so the knockback velocity is not overwritten by the
        // chase.
        isKnockedBack = true;

        rb.velocity = knockback;

        yield return new WaitForSeconds(0.2f);
        isKnockedBack = false;
    }

    /// <summary>
    /// Unlike the Targetable setter, this leaves rb.simulated on; it ends attack and knockback
    /// coroutines and clears their flags.
    /// </summary>
    public void UpdateTargetableState(bool targetable)
    {

        isTargetable = targetable;
        if (!targetable)
        {
            // Stops enemy if not targetable
            rb.velocity = Vector2.zero;
            animator.SetBool("IsMoving", false);
            isPlayerInRange = false;
            StopAllCoroutines();
            isAttacking = false;
            isKnockedBack = false;
        }

    }

    private void InitializeHealthBar()
    {
        healthBar.gameObject.SetActive(true);
        healthBar.SetMaxHealth(maxHealth);
        healthBar.SetHealth(_health);
        
    }

    private void HideHealthBar()
    {
        healthBar.gameObject.SetActive(false);
    }

    private void UpdateHealthBarPosition() //Move health bar with player
    {
                // Places the bar 1.5 units above the enemy, clamped so it stays on screen.
                Vector3 screenPosition = mainCamera.WorldToScreenPoint(transform.position + new Vector3(0, 1.5f, 0)); 
            screenPosition.x = Mathf.Clamp(screenPosition.x, 0f, Screen.width);
            screenPosition.y = Mathf.Clamp(screenPosition.y, 0f, Screen.height);
            healthBar.transform.position = screenPosition; 
    }

}
