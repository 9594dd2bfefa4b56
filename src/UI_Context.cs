/*
 * Shared HUD state: flags for whether inspecting or interacting is possible, plus a stream that
 * SetOnInspect pushes inspection changes into.
 */
using R3;

public class UI_Context
{
    public readonly ReactiveProperty<bool> CanInspect = new ReactiveProperty<bool>(false);
    public readonly ReactiveProperty<bool> CanInteract = new ReactiveProperty<bool>(false);
    private Subject<bool> _onInspect = new Subject<bool>();
    public Observable<bool> OnInspect => _onInspect;

    public void SetOnInspect(bool inspect) => _onInspect.OnNext(inspect);
}
