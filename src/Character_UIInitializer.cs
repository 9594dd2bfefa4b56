using UnityEngine;
using R3;
using R3.Triggers;

public class Character_UIInitializer : System.IDisposable
{
    DisposableBag _bag;

    public Character_UIInitializer(CharacterManipulator manipulator, InspectionManager inspection, UI_Context context)
    {
        // Model values are pushed into the UI context; the bag ends the subscriptions on dispose.
        manipulator.CanInspect
            .Subscribe(value => context.CanInspect.Value = value)
            .AddTo(ref _bag);

        manipulator.CanInteract
            .Subscribe(value => context.CanInteract.Value = value)
            .AddTo(ref _bag);

        inspection.OnInspect
            .Subscribe(value => context.SetOnInspect(value))
            .AddTo(ref _bag);
    }

    public void Dispose()
    {
        _bag.Dispose();
    }
}
