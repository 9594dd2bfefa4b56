/*
 * Runs the injected character services from Unity's loop: camera look every frame, and movement
 * and body yaw every physics step. It also keeps the crouch and run state, toggles crouch on input
 * and eases the capsule height between standing and sitting.
 */
using R3;
using R3.Triggers;
using Unity.Cinemachine;
using UnityEngine;
using Zenject;

public class CharacterComponent : MonoBehaviour
{
    [Inject] private CharacterMovement _movement;
    [Inject] private CharacterCameraControll _cameraControl;
    [Inject] private InputHandler _input;

    [SerializeField] private CinemachineCamera _characterCamera;
    [SerializeField] private float _crouchSmoothSpeed = 10f;

    private CapsuleCollider _characterCollider;
    private bool _isCrouching;
    private bool _isRunning;

    private float _standHeight = 2f;
    private float _sitHeight = 1f;
    private float _targetHeight;

    private void Start()
    {
        _characterCollider = GetComponent<CapsuleCollider>();
        _targetHeight = _standHeight;

        _input.CrouchToggle
            .Subscribe(_ => ToggleCrouch())
            .AddTo(this);
    }

    private void Update()
    {
        // Running is suppressed while crouched.
        _isRunning = _input.IsRunPressed && !_isCrouching;

        _cameraControl.Update(Time.deltaTime);
        ApplySmoothCrouch();
    }

    private void ApplySmoothCrouch()
    {
        // Lerp eases toward the target: at 60 fps the step is about 0.17, so going from standing 2
        // to sitting 1 the height first drops to about 1.83.
        float step = Time.deltaTime * _crouchSmoothSpeed;
        _characterCollider.height = Mathf.Lerp(_characterCollider.height, _targetHeight, step);
    }

    private void FixedUpdate()
    {
        _movement.FixedUpdate(Time.fixedDeltaTime, _isRunning, _isCrouching);
        _cameraControl.FixedUpdate(Time.fixedDeltaTime);
    }

    private void ToggleCrouch()
    {
        _isCrouching = !_isCrouching;
        _targetHeight = _isCrouching ? _sitHeight : _standHeight;
    }
}
