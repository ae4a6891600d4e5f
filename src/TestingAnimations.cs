using UnityEngine;

/// <summary>
/// Empty component that SpawnNewUnit adds to a new cell; it has no behaviour.
/// </summary>
public class TestingAnimations : MonoBehaviour
{
}
