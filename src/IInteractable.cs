/// <summary>
/// Contract pairing a CanInteract check with an Interact call.
/// </summary>
public interface IInteractable
{
    bool CanInteract();
    void Interact();
}
