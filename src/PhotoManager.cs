using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves what the main camera shows as PNG files under persistentDataPath/Photos and loads them back
/// as sprites. Dispose frees the render textures; running it twice is harmless.
/// </summary>
public class PhotoManager : IDisposable
{
    private readonly string _folder = Path.Combine(Application.persistentDataPath, "Photos");

    private RenderTexture _renderTexture;
    private Texture2D _texture;

    public string CaptureAndSavePhoto(int width, int height)
    {
        if (_texture == null || _texture.width != width || _texture.height != height)
        {
            Dispose();
            _renderTexture = new RenderTexture(width, height, 24);
            _texture = new Texture2D(width, height);
        }

        Camera camera = Camera.main;
        camera.targetTexture = _renderTexture;
        camera.Render();
        RenderTexture.active = _renderTexture;
        _texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        _texture.Apply();
        camera.targetTexture = null;
        RenderTexture.active = null;

        Directory.CreateDirectory(_folder);
        string path = Path.Combine(_folder, $"Photo_{Guid.NewGuid():N}.png");
        File.WriteAllBytes(path, _texture.EncodeToPNG());
        return path;
    }

    public Sprite LoadPhoto(string path)
    {
        var texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(path));
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    public void DeletePhoto(string path)
    {
        if (File.Exists(path))
            File.Delete(path);
    }

    public void Dispose()
    {
        if (_renderTexture != null) UnityEngine.Object.Destroy(_renderTexture);
        if (_texture != null) UnityEngine.Object.Destroy(_texture);
        _renderTexture = null;
        _texture = null;
    }
}
