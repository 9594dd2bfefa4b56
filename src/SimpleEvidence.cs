using UnityEngine;

public class SimpleEvidence : MonoBehaviour, IEvidence
{
    [SerializeField] private string _promt;

    public string GetPromt() => _promt;

    public void SetPromt(string promt) => _promt = promt;
}
