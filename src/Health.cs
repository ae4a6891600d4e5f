using UnityEngine;

/// <summary>
/// Marks a ship: UnitMapper finds, tracks and spawns ships by this component.
/// </summary>
public class Health : MonoBehaviour {
}
