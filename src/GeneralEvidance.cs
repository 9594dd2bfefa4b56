using UnityEngine;

/// <summary>
/// Evidence that completes the task with its TaskNumber when it is photographed.
/// </summary>
public class GeneralEvidance : MonoBehaviour, IEvidence
{
    [SerializeField] private string _promt;
    [SerializeField] private int _taskNumber;

    public int TaskNumber => _taskNumber;

    public string GetPromt() => _promt;
}
