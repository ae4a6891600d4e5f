using UnityEngine;

/// <summary>
/// Renderer helpers; global namespace so LevelManager sees them with only using UnityEngine.
/// </summary>
public static class RendererExtensions
{
    // Puts the texture on the renderer's material.
    public static void SetImageAsTexture(this Renderer renderer, Texture2D texture)
    {
        renderer.material.mainTexture = texture;
    }
}
