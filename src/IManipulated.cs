/*
 * Contract for objects driven by a manipulator's Rigidbody from a hit point, with start and stop
 * calls.
 */
using UnityEngine;

public interface IManipulated
{
    bool CanManipulate();
    void Manipulate(Rigidbody manipulatorRb, Vector3 hitPoint);
    void StopManipulate();
    GameObject GetGameObject();
}
