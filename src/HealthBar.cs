using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    float maxHP;
    float currentHP;
    public Slider hpBar;
    public Image fill;  // Add this to reference the fill image
    public Gradient gradient;  // Add this to define the color gradient

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Must run before SetHealth, because normalizedValue depends on maxValue; the bar starts full.
    /// </summary>
    public void SetMaxHealth(float maxHealth)
    {
        hpBar.maxValue = maxHealth;
        hpBar.value = maxHealth;

        // Set the initial fill color
        fill.color = gradient.Evaluate(1f); // 1f represents the max health (fully green)
    }

    /// <summary>
    /// Colour follows the slider's normalized value, so a value above maxValue or below zero is
    /// clamped by the slider before the gradient is sampled.
    /// </summary>
    public void SetHealth(float health)
    {
        hpBar.value = health;

        // Lerp the color of the fill image based on the health percentage
        fill.color = gradient.Evaluate(hpBar.normalizedValue);
    }
}
