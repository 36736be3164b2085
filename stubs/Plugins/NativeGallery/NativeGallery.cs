// Stand-in for the NativeGallery plug-in: there is no device gallery here, so access is granted and the image picked is the file the setting GAME_GALLERY_IMAGE names (none when unset); LoadImageAtPath reads a real image file.
using System.IO;
using UnityEngine;

public static class NativeGallery
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }

    public delegate void MediaPickCallback(string path);

    // The callback hears the picked file's path, or null (unset), as when the user closes the picker without choosing.
    public static Permission GetImageFromGallery(MediaPickCallback callback, string title, string mime)
    {
        string picked = System.Environment.GetEnvironmentVariable("GAME_GALLERY_IMAGE");
        if (callback != null) callback(string.IsNullOrEmpty(picked) ? null : picked);
        return Permission.Granted;
    }

    // Null when the file is missing or is not an image Texture2D.LoadImage can read.
    public static Texture2D LoadImageAtPath(string imagePath, int maxSize, bool markTextureNonReadable, bool generateMipmaps, bool linearColorSpace)
    {
        if (string.IsNullOrEmpty(imagePath) || !File.Exists(imagePath)) return null;
        Texture2D texture = new Texture2D(2, 2);
        return texture.LoadImage(File.ReadAllBytes(imagePath)) ? texture : null;
    }
}
