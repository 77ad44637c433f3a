/*
 * Drives one enemy: each frame it walks toward the player, stops to attack while the player is in
 * its trigger, and takes damage and knockback through OnHit. Health changes go through the Health
 * setter, which plays hit feedback, updates the health bar and calls Death at 0 or below. Death
 * notifies the LeverController found at Start, then fades the sprite out and destroys the object.
 * Attacks run as a chain of coroutines tracked in attackRoutine, and isAttacking, isKnockedBack
 * and isPlayerInRange are the shared flags that Update, the triggers and the coroutines read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_otherChar : MonoBehaviour, IDamageable
{
    private Animator animator;
    private Rigidbody2D rb;
    private Transform player;
    [SerializeField] private HealthBar healthBar;
    [SerializeField] private EnemySoundController enemySound;

    public float maxHealth = 100f;       // Set maximum health of the enemy
    public float _health = 100f;       // Set current health of the enemy at the beginning to 100

    private bool isPlayerInRange = false;
    private bool isAttacking = false;
    private bool isKnockedBack = false;
    private Coroutine attackRoutine;  // The running attack loop
    public float moveSpeed = 3.5f;         // Set enemy move speed
    public float attackCooldown = 1.5f;    // Set cooldown between attacks
    /// <summary>
    /// Mirrored into faceRight and faceLeft at Start. With the defaults, faceRight is (1.57, -0.56,
    /// 0) and faceLeft is (-1.57, -0.56, 0).
    /// </summary>
    public float xposHitbox = -1.57f;
    public float yposHitbox = -0.56f;
    public float yposHealthbar = 1.5f;
    /// <summary>
    /// Scales incoming knockback: 1 keeps it, 0.5 halves it and 0 cancels it.
    /// </summary>
    public float knockbackResistance = 1f;
    /// <summary>
    /// Decides which movement direction flips the sprite and which hitbox position is used.
    /// </summary>
    public bool orientationRight = true;
    
    private LeverController leverController;
    private Camera mainCamera;

    public Transform swordHitbox;
    private bool isAlive = true;     // Enemy is initially alive
    private bool isTargetable = true;// Is initially targetable

    private bool facingDirection = false;
    /// <summary>
    /// Overwritten in Start from xposHitbox and yposHitbox, so values set here in the Inspector do
    /// not last.
    /// </summary>
    public Vector3 faceRight;
    public Vector3 faceLeft;
    [SerializeField] private SpriteRenderer spriteRenderer;
    public float Health
    {
        get { return _health; }

        set
        {
            // Hit feedback plays only when health drops. For example, 100 minus 30 gives 70, which
            // plays the Hit trigger and a grunt, and the bar shows 70.
            if(value < _health)
            {
                animator.SetTrigger("Hit");
                enemySound.PlayGrunt();
            }
            _health = value;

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

        faceRight = new Vector3(-xposHitbox, yposHitbox, 0.0f);
        faceLeft = new Vector3(xposHitbox, yposHitbox, 0.0f);
        

        InitializeHealthBar();

        leverController = Object.FindObjectOfType<LeverController>();
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.FindGameObjectWithTag("Player").transform;

        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (!isAlive || !isTargetable)
        {
            return;
        }

        // While the player is in range the enemy does not move, and during knockback the knockback
        // velocity is not overwritten by chasing.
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
        // If the player cannot be targeted, the enemy stands still with no run sound until the
        // player can be targeted again.
        if (!player.GetComponent<PlayerController>().Targetable)
        {
            rb.velocity = Vector2.zero;
            animator.SetBool("IsMoving", false);
            enemySound.StopRun();
            return;
        }
        animator.SetBool("IsMoving", true);  // Set Idle to false
        enemySound.PlayRun();

        Vector2 direction = (player.position - transform.position).normalized;
        rb.velocity = direction * moveSpeed;

        // A direction.x of exactly 0 keeps the previous facing. With orientationRight true, moving
        // right leaves the sprite unflipped and picks faceLeft, and moving left flips it and picks
        // faceRight.
        if (direction.x > 0)
        {
            this.facingDirection = !this.orientationRight;
            this.spriteRenderer.flipX = !this.orientationRight;
        }
        else if (direction.x < 0)
        {
            this.facingDirection = this.orientationRight;
            this.spriteRenderer.flipX = this.orientationRight;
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
        // The player's Targetable flag is checked only when a chain starts; later rounds check
        // only isPlayerInRange.
        if (isAttacking || !player.GetComponent<PlayerController>().Targetable)
        {
            return; // Do not start another attack if already attacking
        }
        attackRoutine = StartCoroutine(AttackPlayer());
    }

    void StopAttack()
    {
        // Stopping the coroutine mid-wait would leave isAttacking true and block every later
        // StartAttack, so the flag is reset here.
        isAttacking = false;      // Reset damage indicator
        if (attackRoutine != null)
        {
            StopCoroutine(attackRoutine);  // End the attack loop, so coming back in range starts only one
        }
    }

    /// <summary>
    /// Each round stops the enemy, triggers the attack animation and sword sound, waits
    /// attackCooldown, then starts the next round if the player is still in range. With 1.5 s, the
    /// enemy attacks every 1.5 s. attackRoutine always holds the newest round, so StopAttack stops
    /// the running one.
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
        enemySound.StopRun();
        animator.SetTrigger("Attack");
        enemySound.PlaySwordHit();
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
        // Through the property, so physics simulation is also turned off.
        Targetable = false;
        animator.SetBool("IsAlive", false);  // Set IsAlive to false
        enemySound.PlayDeath();
        enemySound.StopRun();
        rb.velocity = Vector2.zero;          // Stop moving

        HideHealthBar();

        // Notify leverController that the enemy is defeated
        leverController.EnemyDefeated();

        // With a 3 s wait and a 1.5 s fade, the object is destroyed about 4.5 s after Death.
        StartCoroutine(FadeOutAndDestroy());  //When enemy defeated start fadeout coroutine

    }

    public void OnHit(float damage, Vector2 knockback)
    {
        if (!isAlive) return;

        Health -= damage;  // Decrease Health
        if (damage > 0 && knockback != Vector2.zero)
        {
            StartCoroutine(ApplyKnockback(knockback));
        }

    }

    private IEnumerator ApplyKnockback(Vector2 knockback)
    {
        isKnockedBack = true;
        // multiply knockback with resistance factor

        rb.velocity = knockback*knockbackResistance;

        // For these 0.2 s, Update skips chasing, so the knockback velocity moves the enemy.
        yield return new WaitForSeconds(0.2f);
        isKnockedBack = false;
    }

    /// <summary>
    /// Unlike the Targetable setter, this leaves rb.simulated on. StopAllCoroutines also ends
    /// knockback, the attack chain and a running death fade, so the flags those coroutines would
    /// reset are cleared here.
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
                // Converts a point yposHealthbar above the enemy into screen coordinates and
                // clamps it to the screen, so the bar stays visible at the edges. This needs the
                // camera found by name at Start.
                Vector3 screenPosition = mainCamera.WorldToScreenPoint(transform.position + new Vector3(0, yposHealthbar, 0)); 
            screenPosition.x = Mathf.Clamp(screenPosition.x, 0f, Screen.width);
            screenPosition.y = Mathf.Clamp(screenPosition.y, 0f, Screen.height);
            healthBar.transform.position = screenPosition; 
    }

    //After animation and wait for 3 seconds--> Fadeout
    private IEnumerator FadeOutAndDestroy()
    {
        float duration =  1.5f;
        float fadeSpeed =  1/duration;

        // The color is taken before the wait, so color changes made during those 3 s are
        // overwritten by the fade.
        Color spriteColor = spriteRenderer.color;

        yield return new WaitForSeconds(3); 

        while (spriteColor.a > 0)  // until everything is invisible
        {
            // The fade removes 1/1.5, about 0.67 alpha per second, so full opacity reaches 0 after
            // 1.5 s.
            spriteColor.a -= fadeSpeed * Time.deltaTime;
            spriteRenderer.color = spriteColor;
            yield return null;
        }

        Destroy(gameObject);  // Remove object
    }

}
