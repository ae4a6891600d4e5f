using UnityEngine;

/// <summary>
/// A cell of the faction level. Hunters attack neutral units and do not replicate.
/// </summary>
public class Cell : Unit
{
    public bool attackNeutral;
    public bool replicate;
}
