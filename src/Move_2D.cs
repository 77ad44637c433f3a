using UnityEngine;
using System.Collections;

public class Move_2D : MonoBehaviour
{
    public float walk_speed = 2f;
    public float runMultiplier = 1.5f;
    public Animator animator;
    public bool isRunning = false; // Zustandsvariable für Laufen
    public bool isAttacking = false; // Zustand für Angriff

    private float initialZ; // Speichert den anfänglichen Z-Wert
    private bool isWaiting = false; // Zustandsvariable für Wartezustand

    void Start()
    {
        // Setze den anfänglichen Z-Wert des Objekts
        initialZ = transform.position.z;
    }

    /// <summary>
    /// Moves by transform instead of physics, so it passes through colliders.
    /// </summary>
    void Update()
    {
        // Attack input
        if (Input.GetKey(KeyCode.Mouse0))
        {
            isAttacking = true;
            animator.SetBool("isAttacking", true);
            // Returning here freezes movement and leaves the run and speed animator values as they
            // were last frame.
            return; // Keine Bewegung, wenn angegriffen wird
        }
        else
        {
            isAttacking = false;
            animator.SetBool("isAttacking", false);
        }
        float moveY = Input.GetAxis("Vertical");
        float moveX = Input.GetAxis("Horizontal");
        // GetAxis is smoothed, so the input eases in and out instead of snapping.
        Vector3 directionMovement = new Vector3(moveX, moveY, 0);

        float finalSpeed = walk_speed; // Verwende die Instanzvariable

        // Überprüfen, ob die Shift-Taste gedrückt wird
        if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
        {
            finalSpeed *= runMultiplier;
            isRunning = true; // Setze den Laufzustand
        }
        else
        {
            isRunning = false; // Setze den Laufzustand auf idle
        }

        // Animation setzen
        float speed = directionMovement.magnitude; // Die Geschwindigkeit basierend auf der Bewegung
        if (animator != null)
        {
            // The 0.1 deadzone hides the small tail of smoothed input once the keys are released.
            if (speed > 0.1f) // Wenn das Objekt sich bewegt
            {
                if (isRunning)
                {
                    animator.SetFloat("speed", 3f); // 3 für running
                    animator.SetBool("isRunning", true);
                }
                else
                {
                    animator.SetFloat("speed", 2f); // 2 für walking
                    animator.SetBool("isRunning", false);
                }
            }
            else
            {
                animator.SetFloat("speed", 0f); // 0 für idle
                animator.SetBool("isRunning", false);
            }
        }

        // Spiegelung der Figur basierend auf der Bewegungsrichtung
        if (directionMovement.x > 0)
        {
            // Zero horizontal input keeps the last facing direction.
            transform.localScale = new Vector3(1, 1, 1); // Normale Skalierung
        }
        else if (directionMovement.x < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1); // Gespiegelte Skalierung
        }

        // Clamping keeps diagonal input from being faster, e.g. (1,1) becomes length 1, so speed
        // is 2 walking or 3 running.
        directionMovement = Vector3.ClampMagnitude(directionMovement, 1) * finalSpeed;
        transform.Translate(directionMovement * Time.deltaTime, Space.World);

        // Sicherstellen, dass die Figur immer im 2D-Raum bleibt
        Vector3 position = transform.position;
        // Restores the starting depth every frame, so nothing can change z.
        position.z = initialZ; // Z-Achse einfrieren
        transform.position = position;

        // Debug-Ausgabe
        Debug.Log("Speed: " + finalSpeed);
    }

    /// <summary>
    /// Sets isWaiting while it runs for the given number of frames.
    /// </summary>
    IEnumerator WaitForFrames(int frameCount)
    {
        isWaiting = true;

        for (int i = 0; i < frameCount; i++)
        {
            yield return null;
        }

        isWaiting = false;
    }
}
