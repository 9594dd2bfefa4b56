/*
 * Physics movement for the character rigidbody. Each FixedUpdate refreshes a ground check, picks a
 * speed from the crouch and run flags, and sets horizontal velocity relative to the body's facing
 * while keeping vertical velocity. Jump requests arrive through a subscription made in the
 * constructor, and they act only when the last ground check succeeded. Dispose ends that
 * subscription.
 */
using R3;
using R3.Triggers;
using System;
using UnityEngine;
using Zenject;

public class CharacterMovement : IDisposable
{
    private CharacterMovementSO _movementSO;
    private InputHandler _inputHandler;

    private Rigidbody _rb;
    private Vector3 _moveDirection;
    private bool _isGrounded;

    private DisposableBag _bag;

    public CharacterMovement(InputHandler input, Rigidbody rb, CharacterMovementSO movementSO)
    {
        _inputHandler = input;
        _rb = rb;
        _movementSO = movementSO;

        _inputHandler.JumpRequest
            .Subscribe(_ => Jump())
            .AddTo(ref _bag);
    }

    public void FixedUpdate(float fixedDeltaTime, bool isRunning, bool isCrouching)
    {
        CheckGrounded();

        float currentSpeed = _movementSO.MoveSpeed;
        // Crouching wins over running when both flags are set.
        if (isCrouching)
        {
            currentSpeed = _movementSO.CrouchSpeed;
        }
        else if (isRunning)
        {
            currentSpeed = _movementSO.RunSpeed;
        }
        
        if (_inputHandler.Move != Vector2.zero)
        {
            // Normalizing keeps diagonal input at the same speed: (1, 1) becomes about (0.71,
            // 0.71).
            Vector2 normalizedMove = _inputHandler.Move.normalized;
            _moveDirection = _rb.transform.forward * normalizedMove.y + _rb.transform.right * normalizedMove.x;

            Vector3 velocity = _moveDirection * currentSpeed;
            // Keeping the current vertical velocity lets gravity and jumps carry on.
            velocity.y = _rb.linearVelocity.y;

            _rb.linearVelocity = velocity;
        }
        else
        {
            // With no input, horizontal motion stops at once.
            _rb.linearVelocity = new Vector3(0, _rb.linearVelocity.y, 0);
        }
    }

    public void Jump()
    {
        if (_isGrounded)
        {
            // Zeroing vertical velocity first gives every jump the same impulse result, whether
            // the body was rising or falling.
            _rb.linearVelocity = new Vector3(_rb.linearVelocity.x, 0, _rb.linearVelocity.z);
            _rb.AddForce(Vector3.up * _movementSO.JumpForce, ForceMode.Impulse);
        }
    }

    private void CheckGrounded()
    {
        float groundDistance = 1.1f;
        // The ray starts at the rigidbody position and reaches 1.1 units down; any hit counts as
        // grounded.
        _isGrounded = Physics.Raycast(_rb.position, Vector3.down, groundDistance);
        Debug.DrawRay(_rb.position, Vector3.down * groundDistance, _isGrounded ? Color.green : Color.red);
    }

    public void Dispose()
    {
        _bag.Dispose();
    }
}
