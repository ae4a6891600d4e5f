using System;
using UnityEngine;

/// <summary>
/// Pixels are stored row-major at y*width+x, the order SetPixels expects. Apply is not called here,
/// so callers must call it.
/// </summary>
public static class HeightMap {
    /// <summary>
	/// Generate a 2D height map. Ideal for terrains and planes.
	/// </summary>
    public static Texture2D generate2DHeightMap(int width =  128, int height = 128, int xOffset = 0, int yOffset = 0, float scale = 1.0f, 
        float frequency=  1.0f, float amplitude = 1.0f, float persistance = 1.0f, float lacunarity = 1.0f, int octaves = 1) {
		//Creating the texture
		Texture2D Tex = new Texture2D(width, height);

		//Creating the base color for the image
		Color[] pix = new Color[width * height];

		//Creating the canvas
		for(int x = 0; x < width; x++){

		//Creating the vertical column
		for(int y = 0; y < height; y++){
		float totalAmplitude = 0f;
		float noiseHeight = 0f;
		float octaveAmplitude = amplitude, octaveFrequency = frequency;
		for(int i = 0; i < octaves; i++){
			totalAmplitude += octaveAmplitude;
			float perlinValue = (((float)x) / width) / scale * octaveFrequency; 
			float perlinValue2 = (((float)y) / height) / scale * octaveFrequency; 
			float noise = Mathf.PerlinNoise(perlinValue,perlinValue2);

			noiseHeight += noise * octaveAmplitude;
			octaveAmplitude *= persistance;
			octaveFrequency *= lacunarity;
		}
		// Dividing by totalAmplitude brings the weighted sum back to a single noise range. With
		// one octave and amplitude 1, mix equals the noise value.
		float mix = noiseHeight / totalAmplitude;
		// Red and green are scaled by a fresh random value per pixel, so every call gives
		// different speckled colours. Only blue is the plain noise value.
		pix[(y* width) + x] = new Color( mix * UnityEngine.Random.value/4,mix * UnityEngine.Random.value ,mix  , 1.0f);
		}
		}

		//Applying colors
		Tex.SetPixels(pix);
		//Done
		return Tex;
	}

}
