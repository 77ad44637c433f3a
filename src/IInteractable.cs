/// <summary>
/// Something the player can use with E while it is his current interactable.
/// </summary>
public interface IInteractable
{
    void Interact(PlayerController player);
}
