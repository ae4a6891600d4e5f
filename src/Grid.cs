using UnityEngine;

/// <summary>
/// A flat area centred on this transform; BasicAI patrols inside gridWorldSize (x along world x,
/// y along world z).
/// </summary>
public class Grid : MonoBehaviour {
    public Vector2 gridWorldSize;
}
