/// <summary>
/// Camera modes; None comes first, so it is the default value.
/// </summary>
public enum CameraState
{
    None,
    Gameplay,
    Inspection,
    Safe,
}
