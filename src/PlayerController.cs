/*
 * Drives the player. Update reads input for movement, dodge rolls, two attacks and interaction,
 * and FixedUpdate moves the Rigidbody. The Health property turns damage into a hit animation,
 * health bar updates and death. Rolls and knockback set velocity directly and clear their flags
 * after a timed delay; those flags plus canMove decide whether FixedUpdate moves the body.
 * IsAttacking is set by both attack methods and cleared only by EndSwordAttack, which is called
 * from outside. Death disables the pause controller, physics and input, then shows the death
 * screen after 2.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour, IDamageable
{
    public float moveSpeed = 5f;
    public float rollDistance = 3f;
    public Animator animator;
    public Rigidbody2D rb;
    private bool isRolling = false;
    public float rollDuration = 0.3f;
    public SwordAttack swordAttack;
    private int facingDirection = 1; // 1 = Rechts, -1 = Links

    [SerializeField] private GameObject pauseController;
    [SerializeField] private GameObject deathScreen; //  Death Screen GameObject
    [SerializeField] private HealthBar healthBar;// HealthBar Slider-Referenz
    [SerializeField] private ArenaSoundController arenaSound;
    [SerializeField] private PlayerSoundController playerSound;

    [SerializeField] private SpriteRenderer spriteRenderer; 
    private CapsuleCollider2D capsuleCollider; 

    // Spielerstatus
    public float _health = 100; // Start-Lebenspunkte
    public float maxHealth = 100; // Maximale Lebenspunkte
    private bool isAlive = true; // Status des Spielers

    // Bewegung und Eingabe
    private Vector2 movement;
    private bool canMove = true;
    public bool targetable = true;


    public bool Targetable { get; set; } = true;


    [SerializeField] private DialogueUI dialogueUI;

    private bool isKnockedBack = false; // Flag to disable controls

    public DialogueUI DialogueUI => dialogueUI;

    public IInteractable Interactable { get; set; }

    /// <summary>
    /// Setting Health below the current value fires Hit, and values at or below zero clamp to 0 and
    /// call Die before the bar updates; at 10 health, 25 damage gives -15, which clamps to 0.
    /// </summary>
    public float Health
    {
        set
        {
            if (value < _health) // Schaden wurde zugefügt
            {
                animator.SetTrigger("Hit");
            }

            _health = value; // Setze die Lebenspunkte

            // Prüfen, ob der Spieler gestorben ist
            if (_health <= 0)
            {
                _health = 0;
                Die();
            }
            // Aktualisiere die HealthBar
            healthBar.SetHealth(_health);
        }

        get
        {
            return _health;
        }
    }

    void Start()
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        capsuleCollider = GetComponent<CapsuleCollider2D>();


        // Start replaces rb and animator with this object's own components, overriding anything
        // assigned in the Inspector.
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        InitializeHUD();
    }

    void Update()
    {
        if (!isAlive) return; // Keine Eingaben bei totem Spieler

        // Dodge Roll prüfen
        if (Input.GetButtonDown("Roll") && !isRolling && !animator.GetBool("IsAttacking") && !isKnockedBack)
        {
            Roll();
            return;
        }
        else if (!isRolling)
        {
            // Bewegung einlesen
            movement.x = Input.GetAxisRaw("Horizontal");
            movement.y = Input.GetAxisRaw("Vertical");
            // Normalizing keeps diagonal speed equal to straight speed: input (1,1) becomes about
            // (0.707, 0.707), so Speed in the animator is 1 in any direction.
            movement = movement.normalized;

            // Animator steuern
            animator.SetFloat("MoveX", movement.x);
            animator.SetFloat("MoveY", movement.y);
            animator.SetFloat("Speed", movement.sqrMagnitude);

            // Spiegelung des Sprites anhand der Bewegungsrichtung
            if (movement.x > 0)
            {
                facingDirection = 1;  // Nach rechts geneigt
                spriteRenderer.flipX = false; // Nicht gespiegelt, nach rechts
                // The collider's x offset is mirrored along with the sprite so the collider stays
                // over the body.
                capsuleCollider.offset = new Vector2(-0.169723f, -0.4667377f);

                // BroadcastMessage calls IsFacingRight on every component of this object and its
                // children that defines it.
                gameObject.BroadcastMessage("IsFacingRight", true);
            }
            else if (movement.x < 0)
            {
                facingDirection = -1; // Nach links geneigt
                spriteRenderer.flipX = true; // Gespiegelt, nach links
                capsuleCollider.offset = new Vector2(0.169723f, -0.4667377f);

                gameObject.BroadcastMessage("IsFacingRight", false);
            }
            // Laufgeräusche abspielen
            if (movement.sqrMagnitude > 0)
            {
                playerSound.PlayRun();
            }
            else
            {
                playerSound.StopRun();
            }
        }
        else
        {
            playerSound.StopRun();
        }

        // Angriff prüfen
        if (Input.GetButtonDown("StabAttack"))
        {
            StabAttack();
        }

        // Heavy Attack prüfen
        if (Input.GetButtonDown("HeavyAttack"))
        {
            HeavyAttack();
        }

        // Interaction locks movement first, and nothing in this class unlocks it, so
        // UnLockMovement must be called from outside once the interaction ends.
        if (Input.GetKeyDown(KeyCode.E) && Interactable != null && !dialogueUI.IsOpen)
        {
            LockMovement();
            Interactable.Interact(this);
        }

    }

    void FixedUpdate()
    {
        // Bewegung des Spielers
        if(!isKnockedBack)
        if (canMove && !isRolling)
        {
            // Movement is skipped during rolls and knockback so the velocity they set is not
            // overridden; fixedDeltaTime makes moveSpeed units per second.
            rb.MovePosition(rb.position + movement * moveSpeed * Time.fixedDeltaTime);
        }
    }

    void Roll()
    {
        isRolling = true;
        animator.SetTrigger("IsRolling");
        playerSound.PlayRoll();
        Vector2 rollDirection = movement.magnitude > 0 ? movement : new Vector2(facingDirection, 0); // Immer aktuelle Blickrichtung
        // Velocity is distance over time: the defaults give 3 / 0.3 = 10 units per second for 0.3
        // seconds, about 3 units in all; with no input the roll follows facingDirection.
        rb.velocity = rollDirection.normalized * rollDistance / rollDuration;
        // EndRoll is invoked by name, so renaming that method stops rolls from ending.
        Invoke("EndRoll", rollDuration);
    }

    void EndRoll()
    {
        isRolling = false;
        rb.velocity = Vector2.zero;
    }

    void StabAttack()
    {
        animator.SetBool("IsAttacking", true);
        animator.SetTrigger("StabAt");
        playerSound.PlaySwordHit();
    }

    void HeavyAttack()
    {
        animator.SetBool("IsAttacking", true);
        animator.SetTrigger("HeavyAt");
        playerSound.PlaySwordHitTwice();
    }

    public void EndSwordAttack()
    {
        animator.SetBool("IsAttacking", false);
    }

    public void LockMovement() { canMove = false; }
    public void UnLockMovement() { canMove = true; }


    public void OnHit(float damage, Vector2 knockback)
    {
        if (!isAlive) return;

        // Going through the Health setter runs the hit animation, the clamp, death and the health
        // bar update.
        Health -= damage;
        playerSound.StopRun();
        playerSound.PlayGrunt();

        // Knockback runs only for real damage with a nonzero push; for 0.2 seconds isKnockedBack
        // blocks rolls and FixedUpdate movement, leaving the set velocity in effect.
        if(damage > 0 && knockback != Vector2.zero) {
            StartCoroutine(ApplyKnockback(knockback));}
        
    }

    private IEnumerator ApplyKnockback(Vector2 knockback)
    {
        isKnockedBack = true; // Disable player control
        rb.velocity = knockback; // Apply knockback velocity
        yield return new WaitForSeconds(0.2f); // Adjust knockback duration
        isKnockedBack = false; // Re-enable player control
    }

    void Die()
    {
        // Deactivating the pause controller's object stops Escape from pausing or resuming once
        // the player is dead.
        pauseController.SetActive(false);
        isAlive = false;
        animator.SetBool("IsAlive", false);
        rb.velocity = Vector2.zero;
        rb.simulated = false; // Physik deaktivieren
        LockMovement();
        Targetable = false;
        playerSound.StopRun();
        
        arenaSound.StopMusic();
        playerSound.PlayDeath();
        arenaSound.PlayDeathMusic();
        StartCoroutine(ActivateDeathScreen());
    }

    IEnumerator ActivateDeathScreen()
    {
        yield return new WaitForSeconds(2.5f);
        deathScreen.SetActive(true);
    }

    void NotifyEnemies()
    {
        Enemy[] enemies = FindObjectsOfType<Enemy>();
        foreach (Enemy enemy in enemies)
        {
            enemy.UpdateTargetableState(targetable);
        }
    }

    private void InitializeHUD()
    {
        if (healthBar != null)
        {
            healthBar.gameObject.SetActive(true);
            healthBar.SetMaxHealth(maxHealth);
            healthBar.SetHealth(_health);
        }
        else
        {
            Debug.LogWarning("HealthBar unassigned!");
        }
    }

}
