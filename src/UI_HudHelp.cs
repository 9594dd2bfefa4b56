/*
 * Shows and hides three HUD objects by following UI_Context. The inspect hint follows CanInspect,
 * the interact hint follows CanInteract, and the inspection panel follows each OnInspect value.
 * The two ReactiveProperty subscriptions also receive the current value on subscribe, and
 * AddTo(this) ends all three when this component is destroyed.
 */
using Zenject;
using R3;
using UnityEngine;

public class UI_HudHelp : MonoBehaviour
{
    [Inject]
    private UI_Context _context;
    [Inject]
    private InputHandler _input;

    [SerializeField]
    private GameObject _inspectHelp;
    [SerializeField]
    private GameObject _interactHelp;
    [SerializeField]
    private GameObject _inspectionPanel;
    private void Start()
    {
        _context.CanInspect
            .Subscribe(show => ToggleInspectMessage(show))
            .AddTo(this);

        _context.CanInteract
            .Subscribe(show => ToggleInteractPanel(show))
            .AddTo(this);

        _context.OnInspect
            .Subscribe(show => ToggleInspectionPanel(show))
            .AddTo(this);
    }

    private void ToggleInteractPanel(bool show)
    {
        _interactHelp.SetActive(show);
    }

    private void ToggleInspectMessage(bool show)
    {
        _inspectHelp.SetActive(show);
    }

    private void ToggleInspectionPanel(bool show)
    {
        _inspectionPanel.SetActive(show);
    }
}
