using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every unit of the level: one list per faction, indexed by id, and a neutral list for
/// hunters. Each change of a faction's count is shown on the HUD.
/// </summary>
public class Units : MonoBehaviour
{
    public List<List<Unit>> unitFactions = new List<List<Unit>>();
    public List<Unit> neutral = new List<Unit>();
    public MakeMap map;
    public SpawnNewUnit spawner;
    public DrawHUD drawHUD;

    public void SetFactions(int n)
    {
        unitFactions = new List<List<Unit>>();
        for (int i = 0; i < n; i++)
        {
            unitFactions.Add(new List<Unit>());
        }
    }

    public void AddUnit(Unit u, int faction)
    {
        unitFactions[faction].Add(u);
        UpdateCount(faction);
    }

    // Hunters belong to no faction.
    public void AddUnit(Unit u)
    {
        neutral.Add(u);
    }

    /// <summary>
    /// Called from Unit.OnDestroy: leaves the faction list of its id, or else the neutral list.
    /// </summary>
    public void RemoveUnit(Unit u)
    {
        if (u.id >= 0 && u.id < unitFactions.Count && unitFactions[u.id].Remove(u))
        {
            UpdateCount(u.id);
        }
        else
        {
            neutral.Remove(u);
        }
    }

    /// <summary>
    /// The nearest unit of another id within u.sight, over all factions and the neutral list, or
    /// null.
    /// </summary>
    public Unit GetEnemyUnitInRange(Unit u)
    {
        Vector3 pos = u.transform.position;
        float best = u.sight * u.sight;
        Unit nearest = null;

        foreach (List<Unit> faction in unitFactions)
        {
            foreach (Unit other in faction)
            {
                CheckNearest(u, other, pos, ref best, ref nearest);
            }
        }
        foreach (Unit other in neutral)
        {
            CheckNearest(u, other, pos, ref best, ref nearest);
        }
        return nearest;
    }

    private void CheckNearest(Unit u, Unit other, Vector3 pos, ref float best, ref Unit nearest)
    {
        // A destroyed unit whose OnDestroy does not leave the lists compares equal to null.
        if (other == null || other.id == u.id)
            return;

        float dist = (other.transform.position - pos).sqrMagnitude;
        if (dist <= best)
        {
            best = dist;
            nearest = other;
        }
    }

    /// <summary>
    /// Empties the lists first, then destroys every unit, so the deferred OnDestroy calls find
    /// nothing left to remove.
    /// </summary>
    public void Clear()
    {
        List<Unit> all = new List<Unit>(neutral);
        neutral.Clear();
        for (int i = 0; i < unitFactions.Count; i++)
        {
            all.AddRange(unitFactions[i]);
            unitFactions[i].Clear();
            UpdateCount(i);
        }

        foreach (Unit u in all)
        {
            if (u != null)
            {
                Destroy(u.gameObject);
            }
        }
    }

    private void UpdateCount(int faction)
    {
        if (drawHUD != null)
        {
            drawHUD.UpdateText(faction, unitFactions[faction].Count);
        }
    }
}
