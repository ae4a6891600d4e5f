using UnityEngine;

/// <summary>
/// Plain textures of one colour with random per-pixel variation.
/// </summary>
public static class DefaultTextures {
    /// <summary>
    /// A w×h texture of the colour (r, g, b, a). Each pixel shifts every colour channel by its own
    /// random amount within colourVariance and all of them by one shared amount within
    /// shadeVariance, clamped to 0..1; alpha stays a. The caller applies it.
    /// </summary>
    public static Texture2D getTexture(int w, int h, float r, float g, float b, float a, float colourVariance, float shadeVariance) {
        Texture2D tex = new Texture2D(w, h);
        Color[] pixels = new Color[w * h];

        for (int i = 0; i < pixels.Length; i++) {
            float shade = Random.Range(-shadeVariance, shadeVariance);
            pixels[i] = new Color(
                Mathf.Clamp01(r + Random.Range(-colourVariance, colourVariance) + shade),
                Mathf.Clamp01(g + Random.Range(-colourVariance, colourVariance) + shade),
                Mathf.Clamp01(b + Random.Range(-colourVariance, colourVariance) + shade),
                a);
        }

        tex.SetPixels(pixels);
        return tex;
    }

    /// <summary>
    /// The pixels of getTexture with the same arguments, as PNG bytes.
    /// </summary>
    public static byte[] savePNGTexture2D(int w, int h, float r, float g, float b, float a, float colourVariance, float shadeVariance) {
        Texture2D tex = getTexture(w, h, r, g, b, a, colourVariance, shadeVariance);
        tex.Apply();
        return tex.EncodeToPNG();
    }
}
