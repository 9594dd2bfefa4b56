/*
 * Switches between three Cinemachine cameras (gameplay, inspection, safe) by priority, and pairs
 * each switch with an input mode and a cursor lock. SetState is the single entry point: it drops
 * every camera to a low priority, then raises the camera for the new state, so only one camera
 * outranks the others. Zenject calls Tick each frame, and Tick acts only while inspecting, where
 * it turns mouse scroll into field-of-view zoom.
 */
using R3;
using R3.Triggers;
using Unity.Cinemachine;
using UnityEngine;
using Zenject;

public class CameraController : ITickable
{
    private InputHandler _input;
    private Camera _mainCamera;
    private CinemachineCamera _characterCamera;
    private CinemachineCamera _inspectionCamera;
    private CinemachineCamera _safeCamera;

    private CameraState _currentState;
    
    private float _zoomCoef = 2f;


    public CameraController(InputHandler input, CinemachineCamera character, CinemachineCamera inspection, CinemachineCamera safeCamera)
    {
        _input = input;
        _mainCamera = Camera.main;
        _characterCamera = character;
        _inspectionCamera = inspection;
        _safeCamera = safeCamera;

        // The controller starts in gameplay mode with the character camera active.
        SetState(CameraState.Gameplay);
    }

    public void SetState(CameraState newState)
    {
        // Repeating the current state or passing None does nothing, so input and cursor are not
        // reapplied.
        if (_currentState == newState || newState == CameraState.None) return;
        ResetPriority();

        _currentState = newState;

        if (_currentState == CameraState.Gameplay)
        {
            SetGameplay();
        }
        else if (_currentState == CameraState.Inspection)
        {
            SetInspection();

        }
        else if (_currentState == CameraState.Safe)
        {
            SetSafe();
        }
    }

    private void ResetPriority()
    {
        _characterCamera.Priority = -10;
        _inspectionCamera.Priority = -10;
        _safeCamera.Priority = -10;
    }

    private void SetInspection()
    {
        _input.SetInspectionInput();
        Cursor.lockState = CursorLockMode.None;
        _inspectionCamera.Priority = 10;
        // Each entry into inspection restarts the zoom from a 60 degree field of view.
        _inspectionCamera.Lens.FieldOfView = 60;
    }

    private void SetGameplay()
    {
        _input.SetGameplayInput();
        Cursor.lockState = CursorLockMode.Locked;
        _characterCamera.Priority = 10;
    }

    private void SetSafe()
    {
        _input.SetSafeInput();
        // Cursor lock is not touched here, so it stays as the previous state left it.
        _safeCamera.Priority = 10;
    }

    public void Tick()
    {
        if(_currentState == CameraState.Inspection)
        {
            ZoomInspection();
        }
    }

    private void ZoomInspection()
    {
        float scrollInput = _input.Inspection_MouseScroll.y;

        if (Mathf.Abs(scrollInput) > 0.01f)
        {
            // Only the sign of the scroll counts: with the 2 degree step, scrolling up from 60
            // gives 58 and scrolling down gives 62, and the result is clamped to 10..90.
            float newFOV = _inspectionCamera.Lens.FieldOfView - (Mathf.Sign(scrollInput) * _zoomCoef);
            _inspectionCamera.Lens.FieldOfView = Mathf.Clamp(newFOV, 10f, 90f);
        }
    }
}
