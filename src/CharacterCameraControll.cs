/*
 * Mouse-look for a first-person character. Update adds the mouse delta to pitch and yaw and sets
 * the camera's world rotation. FixedUpdate turns the rigidbody to the same yaw, so the body faces
 * where the view points. ResetCameraRotation zeroes both.
 */
using UnityEngine;
using Unity.Cinemachine;
using Zenject;

public class CharacterCameraControll
{
    private CinemachineCamera _camera;
    private CharacterCameraSO _cameraSO;
    private Rigidbody _rb;

    private InputHandler _inputHandler;

    private float _xRotation;
    private float _yRotation;

    public CharacterCameraControll(
        InputHandler inputHandler, 
        CharacterCameraSO cameraSO, 
        CinemachineCamera camera, 
        Rigidbody rb)
    {
        _camera = camera;
        _cameraSO = cameraSO;
        _inputHandler = inputHandler;
        _rb = rb;
    }

    public void Update(float deltaTime)
    {
        if (_inputHandler == null || _camera == null) return;

        Vector2 mouseDelta = _inputHandler.MouseDelta;

        // The delta is scaled by sensitivity only, not by frame time, so mouse movement maps
        // straight to degrees.
        _yRotation += mouseDelta.x * _cameraSO.MouseSensitivity;
        _xRotation -= mouseDelta.y * _cameraSO.MouseSensitivity;

        // Pitch is held between minus CameraLimitVertical.x and plus CameraLimitVertical.y; with
        // (80, 60) the view tilts from -80 to 60 degrees.
        _xRotation = Mathf.Clamp(
            _xRotation,
            -_cameraSO.CameraLimitVertical.x,
            _cameraSO.CameraLimitVertical.y);

        _camera.transform.rotation = Quaternion.Euler(_xRotation, _yRotation, 0);
    }

    public void FixedUpdate(float fixedDeltaTime)
    {
        if (_rb != null)
        {
            Quaternion yRotation = Quaternion.Euler(0, _yRotation, 0);
            _rb.MoveRotation(yRotation);
        }
    }

    public void ResetCameraRotation()
    {
        _xRotation = 0f;
        _yRotation = 0f;

        if (_camera != null)
            _camera.transform.rotation = Quaternion.identity;

        if (_rb != null)
            _rb.MoveRotation(Quaternion.identity);
    }
}
