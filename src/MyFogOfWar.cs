using UnityEngine;

/// <summary>
/// Empty fog-of-war component that LevelManager holds a reference to; it has no behaviour.
/// </summary>
public class MyFogOfWar : MonoBehaviour
{
}
