using R3;
using UnityEngine;
using Zenject;

/// <summary>
/// Reads the devices each tick in one mode; a value of another mode reads as zero or false. The mode
/// is read once per tick, so a key that switches it is not read again by the new mode that frame.
/// </summary>
public class InputHandler : ITickable
{
    private enum Mode
    {
        Gameplay,
        Inspection,
        Safe,
        Inventory,
    }

    private Mode _mode = Mode.Gameplay;

    private Vector2 _move;
    private Vector2 _mouse;
    private Vector2 _scroll;
    private bool _isRunPressed;
    private bool _isRotatePressed;

    private readonly Subject<Unit> _jumpRequest = new();
    private readonly Subject<Unit> _crouchToggle = new();
    private readonly Subject<Unit> _startInspect = new();
    private readonly Subject<Unit> _takePhoto = new();
    private readonly Subject<Unit> _openInventory = new();
    private readonly Subject<Unit> _interact = new();
    private readonly Subject<Unit> _stopInspect = new();
    private readonly Subject<Unit> _closeInventory = new();

    public Vector2 Move => _mode == Mode.Gameplay ? _move : Vector2.zero;
    public Vector2 MouseDelta => _mode == Mode.Gameplay ? _mouse : Vector2.zero;
    public bool IsRunPressed => _mode == Mode.Gameplay && _isRunPressed;
    public Observable<Unit> JumpRequest => _jumpRequest;
    public Observable<Unit> CrouchToggle => _crouchToggle;
    public Observable<Unit> StartInspect => _startInspect;
    public Observable<Unit> TakePhoto => _takePhoto;
    public Observable<Unit> OpenInventory => _openInventory;
    public Observable<Unit> Interact => _interact;

    public Vector2 Inspection_Rotate => _mode == Mode.Inspection && _isRotatePressed ? _mouse : Vector2.zero;
    public Vector2 Inspection_MouseScroll => _mode == Mode.Inspection ? _scroll : Vector2.zero;
    public Observable<Unit> StopInspect => _stopInspect;

    public Observable<Unit> CloseInventory => _closeInventory;

    public void SetGameplayInput() => _mode = Mode.Gameplay;
    public void SetInspectionInput() => _mode = Mode.Inspection;
    public void SetSafeInput() => _mode = Mode.Safe;
    public void SetInventoryInput() => _mode = Mode.Inventory;

    public void Tick()
    {
        _move = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        _mouse = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        _scroll = Input.mouseScrollDelta;
        _isRunPressed = Input.GetKey(KeyCode.LeftShift);
        _isRotatePressed = Input.GetKey(KeyCode.Mouse0);

        switch (_mode)
        {
            case Mode.Gameplay:
                Fire(_jumpRequest, KeyCode.Space);
                Fire(_crouchToggle, KeyCode.C);
                Fire(_startInspect, KeyCode.E);
                Fire(_takePhoto, KeyCode.Mouse0);
                Fire(_openInventory, KeyCode.Tab);
                Fire(_interact, KeyCode.F);
                break;
            case Mode.Inspection:
                Fire(_stopInspect, KeyCode.E, KeyCode.Escape);
                break;
            case Mode.Inventory:
                Fire(_closeInventory, KeyCode.Tab, KeyCode.Escape);
                break;
        }
    }

    private static void Fire(Subject<Unit> subject, params KeyCode[] keys)
    {
        foreach (var key in keys)
        {
            if (Input.GetKeyDown(key))
            {
                subject.OnNext(Unit.Default);
                return;
            }
        }
    }
}
