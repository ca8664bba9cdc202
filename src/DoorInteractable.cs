/// <summary>
/// Something used with E under the crosshair; DoorPlayerInteraction finds it on what the ray hits.
/// </summary>
public interface DoorInteractable
{
    void Interact();
}
