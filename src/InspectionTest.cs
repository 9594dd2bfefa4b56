/*
 * Holds injected InputHandler and InspectionManager references and a serialized GameObject; its
 * Start does nothing.
 */
using R3;
using UnityEngine;
using Zenject;

public class InspectionTest : MonoBehaviour
{
    [Inject]
    private InputHandler _input;
    [Inject]
    private InspectionManager _manager;

    [SerializeField]
    private GameObject _gameObject;

    private void Start()
    {
    }
}
