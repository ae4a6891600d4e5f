using UnityEngine;

/// <summary>
/// Makes the textures cells are drawn with.
/// </summary>
public static class CellSkinGenerator
{
    /// <summary>
    /// A size by size texture: an opaque white disc filling it, clear outside.
    /// </summary>
    public static Texture2D FilledCircle(int size)
    {
        Texture2D tex = new Texture2D(size, size);
        float r = size / 2f;

        for (int y = 0; y < size; y++)
        {
            for (int x = 0; x < size; x++)
            {
                // Measured from the pixel centre to the texture centre.
                float dx = x + 0.5f - r;
                float dy = y + 0.5f - r;
                tex.SetPixel(x, y, (dx * dx + dy * dy <= r * r) ? Color.white : Color.clear);
            }
        }
        tex.Apply();
        return tex;
    }
}
