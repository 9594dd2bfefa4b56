using Unity.Cinemachine;
using UnityEngine;
using Zenject;

/// <summary>
/// The composition root of the level: binds the game's classes for the scene context.
/// </summary>
public class GameInstaller : MonoInstaller
{
    [SerializeField] private Rigidbody _playerRigidbody;
    [SerializeField] private CharacterMovementSO _movementSO;
    [SerializeField] private CharacterCameraSO _cameraSO;
    [SerializeField] private CinemachineCamera _characterCamera;
    [SerializeField] private CinemachineCamera _inspectionCamera;
    [SerializeField] private CinemachineCamera _safeCamera;
    [SerializeField] private Transform _inspectionPivot;
    [SerializeField] private AudioSource _uiAudioSource;
    [SerializeField] private TaskManager _taskManager;

    public override void InstallBindings()
    {
        // Ticks before the input, so a key acts on what is in view in the same frame.
        Container.BindInterfacesAndSelfTo<CharacterManipulator>().AsSingle();
        Container.BindInterfacesAndSelfTo<InputHandler>().AsSingle();
        Container.BindInterfacesAndSelfTo<CharacterMovement>().AsSingle().WithArguments(_playerRigidbody, _movementSO);
        Container.Bind<CharacterCameraControll>().AsSingle().WithArguments(_cameraSO, _characterCamera, _playerRigidbody);
        // The three cameras go in the constructor's order: character, inspection, safe.
        Container.BindInterfacesAndSelfTo<CameraController>().AsSingle().WithArguments(_characterCamera, _inspectionCamera, _safeCamera);
        Container.BindInterfacesAndSelfTo<InspectionManager>().AsSingle().WithArguments(_inspectionPivot);
        Container.Bind<UI_Context>().AsSingle();
        Container.BindInterfacesAndSelfTo<Character_UIInitializer>().AsSingle().NonLazy();

        Container.Bind<AudioSourcePool>().AsSingle();
        Container.Bind<ISoundService>().To<SoundService>().AsSingle();
        Container.Bind<UI_AudioSource>().AsSingle().WithArguments(_uiAudioSource);

        Container.BindInterfacesAndSelfTo<PhotoManager>().AsSingle();
        Container.Bind<TaskManager>().FromInstance(_taskManager).AsSingle();
    }
}
