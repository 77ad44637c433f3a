/*
 * Turns this object's trigger collider into a sword hitbox that is live only while the parent
 * Animator's IsAttacking flag is set, and counts hits on objects tagged Dummy. Each counted hit
 * plays the dummy's IsHit animation, and once the count reaches requiredHits the assigned
 * SceneTransition fades to nextSceneName.
 */
using UnityEngine;

public class ChangeSceneOnCollision : MonoBehaviour
{
    public SceneTransition sceneTransition;
    public Animator animator;
    public Collider2D swordCollider;
    private int requiredHits = 3; //number of sword hits needed to change scene
    [SerializeField] private string nextSceneName;
    private int currentHits = 0; // Field to track the number of hits

    void Awake()
    {
        this.swordCollider = GetComponent<Collider2D>();
        this.animator = GetComponentInParent<Animator>();

        if (this.swordCollider == null || this.animator == null)
        {
            Debug.LogError("SwordHitboxController: Missing required components!");
        }

        // Starts disabled so no hit registers before Update first reads the attack flag.
        this.swordCollider.enabled = false;
    }


    void Update()
    {
        bool isAttacking = this.animator.GetBool("IsAttacking");

        // Polled every frame, so the hitbox switches on and off with the attack animation flag.
        this.swordCollider.enabled = isAttacking;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.LogWarning("Collision detected!");
        if (other.CompareTag("Dummy"))
        {
            this.currentHits++; //count hit
            Debug.Log($"Mannequin hit {currentHits}/{requiredHits} times");

            Animator dummyAnimator = (other.gameObject.GetComponent<Animator>()); 

            if (dummyAnimator != null)
            {
                dummyAnimator.SetTrigger("IsHit"); //trigger dummy animation
            }
            
            // With requiredHits at 3, the third Dummy hit (currentHits 3) starts the fade.
            if (currentHits >= requiredHits)
            {
                this.sceneTransition.FadeToScene(nextSceneName); //call SceneTransition and use params to set sceneName  
            }
        }
    }
}
