/*
 * Shows a copy of a prefab as an inspectable object under a pivot transform and lets input rotate
 * it. Input streams from InputHandler call CheckInspection and TryStopInspection, which check
 * _isInspect so a start or stop only runs from the opposite state. CheckInspection takes its
 * prefab from the manipulator's current TargetInspected. Starting switches the camera to its
 * inspection state and pushes true on OnInspect, and stopping restores the gameplay state and
 * pushes false. While inspecting, Tick rotates the pivot around the camera's own axes, and Dispose
 * ends both input subscriptions.
 */
using R3;
using UnityEngine;
using Zenject;

public class InspectionManager : ITickable, System.IDisposable
{
    private GameObject _currentObject;

    private InputHandler _input;
    private CameraController _cameraController;
    private CharacterManipulator _characterManipulator;
    private Camera _camera;
    private Transform _parent;

    private bool _isInspect;

    private float _rotationSpeed = 2.5f;
    private Subject<bool> _inspect = new Subject<bool>();
    public Observable<bool> OnInspect => _inspect;
    /// <summary>
    /// Collects the two input subscriptions made in the constructor; it is a struct, so AddTo
    /// receives it by ref.
    /// </summary>
    private DisposableBag _bag;

    public InspectionManager(InputHandler input,
        CameraController controller,
        CharacterManipulator manipulator,
        Transform parent)
    {
        _input = input;
        _cameraController = controller;
        _characterManipulator = manipulator;
        _parent = parent;

        _camera = Camera.main;

        _input.StartInspect
            .Subscribe(_ => CheckInspection())
            .AddTo(ref _bag);

        _input.StopInspect
            .Subscribe(_ => TryStopInspection())
            .AddTo(ref _bag);
    }

    private void CheckInspection()
    {
        if (_isInspect)
            return;

        if(_characterManipulator.TargetInspected == null)
            return;

        StartInspection(_characterManipulator.TargetInspected.GetPrefab());
    }

    private void TryStopInspection()
    {
        if (!_isInspect) return;

        StopInspection();
    }

    public void StartInspection(GameObject obj)
    {
        // Destroys an object left from an earlier call, so at most one inspected copy sits under
        // the pivot.
        if(_currentObject != null)
        {
            Object.Destroy(_currentObject);
            _currentObject = null;
        }

        _isInspect = true;

        // Resets the pivot so each new object starts unrotated instead of keeping the previous
        // inspection's rotation.
        _parent.rotation = Quaternion.identity;

        var container = Object.Instantiate(obj, _parent);

        if(container.TryGetComponent<SimpleEvidence>(out var evidence))
        {
            var e = container.AddComponent<SimpleEvidence>();
            e.SetPromt(evidence.GetPromt());
        }

        _currentObject = container;
        _cameraController.SetState(CameraState.Inspection);
        _inspect.OnNext(true);
    }

    public void StopInspection()
    {
        _cameraController.SetState(CameraState.Gameplay);

        if(_currentObject != null)
        {
            Object.Destroy(_currentObject);
            _currentObject = null;
        }

        _inspect.OnNext(false);
        _isInspect = false;
    }

    public void Tick()
    {
        if (_currentObject == null || !_isInspect)
            return;

        Vector2 lookInput = _input.Inspection_Rotate;

        if(lookInput != Vector2.zero)
        {
            // Mouse movement is already per frame, so it is not scaled by deltaTime: 2.5 degrees per
            // unit.
            float rotX = lookInput.x * _rotationSpeed;

            float rotY = lookInput.y * _rotationSpeed;

            Transform cameraViewTransform = _camera.transform;

            // Rotating in world space about the camera's up and right axes keeps the drag tied to
            // the screen view, whatever rotation the pivot has built up.
            _parent.Rotate(cameraViewTransform.up, -rotX, Space.World);
            _parent.Rotate(cameraViewTransform.right, rotY, Space.World);
        }
    }

    public void Dispose()
    {
        _bag.Dispose();
    }
}
