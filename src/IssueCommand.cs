/*
 * Handles RTS-style drag selection and right-click orders for one faction's units. A left press
 * clears the selection and records the drag start. On release, every unit of the faction whose
 * viewport position lies in the drag rectangle is selected. A right click raycasts into the scene
 * and tells each selected unit to move to the hit point. OnGUI draws the drag box while
 * isSelecting is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class IssueCommand : MonoBehaviour {

    public Units units;

    private bool isSelecting = false;
    private Vector3 mousePosition1;

    public GameObject selectionCirclePrefab;

    public List<Unit> selectedObjects = new List<Unit>();
	public DrawHUD drawHUD;
	/// <summary>
	/// An index into units.unitFactions, and also the id that SetCellsIdle matches units against.
	/// </summary>
	public int faction = 1;

	// Update is called once per frame
	void Update () {
		// If we press the left mouse button, begin selection and remember the location of the mouse
		if (Input.GetMouseButtonDown(0))
		{
			foreach (Unit selected in selectedObjects)
				selected.isSelected = false;
			selectedObjects.Clear();
			isSelecting = true;
			mousePosition1 = Input.mousePosition;
            // Requires an entry for faction in units.unitFactions.
            Debug.Log(units.unitFactions[faction].Count);
		}

		// If we let go of the left mouse button, end selection
		if (Input.GetMouseButtonUp(0))
		{
			// This runs before isSelecting is cleared, because IsWithinSelectionBounds returns
			// false while it is false.
			foreach (Unit selectableObject in units.unitFactions[faction])
			{
				if (IsWithinSelectionBounds(selectableObject.gameObject))
                {
                    selectedObjects.Add(selectableObject);
                    selectableObject.isSelected = true;
                }
			}
            
            string message = "Selecting " + selectedObjects.Count + " Units";
            foreach (Unit selected in selectedObjects)
                message = message + "-> " + selected.gameObject.name;
            Debug.Log(message);
            isSelecting = false;
		}

        // If we press the right mouse button
        if (Input.GetMouseButtonDown(1)) {
             RaycastHit hit;
             Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            
             // The ray length follows camera depth: at z = -10 it reaches |−20 + 2| = 18 units.
             if (Physics.Raycast(ray, out hit, Mathf.Abs(Camera.main.transform.position.z*2 + 2))) {
                
                 // Hits on the UI layer are ignored, so clicks on HUD colliders issue no order.
                 if (hit.transform.gameObject.layer != LayerMask.NameToLayer("UI")) { 
                        // foreach casts each Unit to Cell, so every selected unit must be a Cell
                        // here.
                        foreach (Cell cell in selectedObjects) {
                            // Holding LeftControl passes true as MoveTo's flag.
                            Move(cell, hit.point, Input.GetKey(KeyCode.LeftControl));
                        }
                 } 
             }
         }
     }

    public void Move(Cell cell, Vector3 pos, bool flag) {
        cell.MoveTo(pos, flag);
    }
	
	public bool IsWithinSelectionBounds(GameObject gameObject)
	{
		if(!isSelecting)
			return false;
		
		var camera = Camera.main;
		var viewportBounds = GUIutils.GetViewportBounds(camera, mousePosition1, Input.mousePosition);

        // Compares the unit's world position, projected to the viewport, against the box spanned
        // by the press point and the current mouse.
        return viewportBounds.Contains(camera.WorldToViewportPoint(gameObject.transform.position));
	}

    private void OnGUI()
    {
        if (isSelecting)
        {
            // Create a rect from both mouse positions
            var rect = GUIutils.GetScreenRect(mousePosition1, Input.mousePosition);
            GUIutils.DrawScreenRect(rect, new Color(0.8f, 0.8f, 0.95f, 0.25f));
            GUIutils.DrawScreenRectBorder(rect, 2, new Color(0.8f, 0.8f, 0.95f));
        }
    }

    // Select between command types refined
    public void CommandType(int id, Unit unit,Vector3 pos, bool flag)
    {
        switch(id)
        {
            // Id 1 issues no order. Every other id becomes a move.
            case 1:
                return;
            default:
                unit.MoveTo(pos,flag);
                break;
        }
        


    }
	//TOGGLE
	public void SetCellsIdle(bool flag) {
		foreach (Unit unit in selectedObjects) {
			// Only selected units whose id equals this faction change. Other selected units keep
			// their state.
			if (unit.id == faction) {
				unit.idleMovement = flag;
			}
		}
	}

}
