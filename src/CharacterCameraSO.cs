/*
 * Designer asset with the mouse sensitivity and the vertical pitch limits read by the camera
 * control.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CameraControlSO", menuName = "Configs/CameraControl")]
public class CharacterCameraSO : ScriptableObject
{
    [Tooltip("X - макисмум, Y - минимум")]
    public Vector2 CameraLimitVertical;
    public float MouseSensitivity;
}
