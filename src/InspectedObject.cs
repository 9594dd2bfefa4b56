using UnityEngine;

/// <summary>
/// An item the player can inspect; the inspection shows a copy of its prefab.
/// </summary>
public class InspectedObject : MonoBehaviour, IInspected
{
    [SerializeField] private GameObject _prefab;

    public bool CanInspect() => true;

    public void Inspect()
    {
    }

    public void StopInspect()
    {
    }

    public GameObject GetPrefab() => _prefab;
}
