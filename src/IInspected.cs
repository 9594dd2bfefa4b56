/*
 * Contract for inspectable objects: an availability check, start and stop calls, and a prefab
 * getter.
 */
using UnityEngine;

public interface IInspected
{
    bool CanInspect();
    void Inspect();
    void StopInspect();
    GameObject GetPrefab();
}
