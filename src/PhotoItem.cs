using UnityEngine;

/// <summary>
/// A saved photo: its file, the evidence text it caught and its preview sprite.
/// </summary>
public class PhotoItem
{
    public string filePath;
    public string EvidenceText;
    public bool IsEvidence;

    private Sprite _preview;

    public void LoadPreview(PhotoManager photoManager)
    {
        _preview = photoManager.LoadPhoto(filePath);
    }

    public Sprite GetPreview() => _preview;

    public void UnloadPreview()
    {
        if (_preview == null) return;

        Object.Destroy(_preview.texture);
        Object.Destroy(_preview);
        _preview = null;
    }
}
