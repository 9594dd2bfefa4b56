using R3;
using UnityEngine;
using Zenject;

/// <summary>
/// Looks from the screen centre each tick for an inspectable or interactable object within reach.
/// </summary>
public class CharacterManipulator : ITickable, System.IDisposable
{
    // Same reach as the evidence check of PlayerCamera.
    private const float Reach = 2f;

    private Camera _camera;
    private IInteractable _interactable;
    private DisposableBag _bag;

    public IInspected TargetInspected { get; private set; }
    public readonly ReactiveProperty<bool> CanInspect = new ReactiveProperty<bool>(false);
    public readonly ReactiveProperty<bool> CanInteract = new ReactiveProperty<bool>(false);

    public CharacterManipulator(InputHandler input)
    {
        _camera = Camera.main;

        input.Interact
            .Subscribe(_ => Interact())
            .AddTo(ref _bag);
    }

    public void Tick()
    {
        TargetInspected = null;
        _interactable = null;

        Vector3 center = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        if (Physics.Raycast(_camera.ScreenPointToRay(center), out RaycastHit hit, Reach))
        {
            if (hit.collider.TryGetComponent(out IInspected inspected) && inspected.CanInspect())
                TargetInspected = inspected;

            if (hit.collider.TryGetComponent(out IInteractable interactable) && interactable.CanInteract())
                _interactable = interactable;
        }

        CanInspect.Value = TargetInspected != null;
        CanInteract.Value = _interactable != null;
    }

    private void Interact()
    {
        _interactable?.Interact();
    }

    public void Dispose()
    {
        _bag.Dispose();
    }
}
