/*
 * Designer asset with the walk, crouch and run speeds and the jump impulse used by character
 * movement.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterMovement", menuName = "Configs/Movement")]
public class CharacterMovementSO : ScriptableObject
{
    [Tooltip("Скорость движения персонажа")]
    public float MoveSpeed = 1f;
    public float CrouchSpeed = 0.5f;
    public float RunSpeed = 1.5f;
    public float JumpForce = 1f;
}
