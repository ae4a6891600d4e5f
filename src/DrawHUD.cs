/*
 * Builds a UI overlay of resource counters, a main-menu button and an idle toggle, all on this
 * object's canvas. CreateHUD must run before the Escape/I keys and UpdateText are used. It fills
 * the text arrays and creates the idle button in texts[0]. The toggle reaches units through
 * IssueCommand, which is found lazily through the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using MyExtensions;
using UnityEngine.UI;

public class DrawHUD : MonoBehaviour {

    public string[] resources;
    public double[] amounts;
    public Font font;
    public Text[] text;
    public Menu menu;
    public IssueCommand ic;
    public Text[] texts;
    /// <summary>
    /// Holds the value passed on the next toggle. It flips after every call to SetCellsIdle.
    /// </summary>
    public bool idle = false;

    private void Awake() {
        texts = new Text[20];
        if (resources.Length == 0)
        {
            // If no resource names are set in the inspector, the HUD falls back to a single entry.
            resources = DefaultResources();
        }
    }
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {

            Application.Quit();

        }
        if (Input.GetKeyDown(KeyCode.I)) {
            SetCellsIdle(texts[0]);
        }
    }
    // Creates the HUD
    public void CreateHUD() {
        DrawResourcePanel();
        DrawMenu();
        // DrawMenu creates this HUD's button. menu.DrawMenu builds the menu's own contents.
        menu.DrawMenu();
        DrawControls();
    }

    // Draws gui to access menu with no issues
    public void DrawMenu()
	{
		GameObject menuButObj = new GameObject("Menu Button");
		Text txt = menuButObj.CreateButton(this.gameObject.GetComponent<Canvas>(), font);
		txt.text = "Main Menu";
        txt.GetComponent<RectTransform>().SetSize(new Vector2(75,30));
        RectTransform rT = menuButObj.GetComponent<RectTransform>();
        rT.SetSize(new Vector2(75, 30));
        // The button is pinned to the top-right corner of the parent's rect.
        rT.SetRightTopPosition(new Vector2(this.GetComponentInParent<RectTransform>().rect.xMax,
			this.GetComponentInParent<RectTransform>().rect.yMax));      
        menuButObj.GetComponent<Button>().onClick.AddListener(()=>{ ActivateMenu(); });
        
        
    }
    //TOGGLE
    private void ActivateMenu() {
        Debug.Log("Menuing");
        menu.SetVisible();
    }

	// Draws basic resources
	public	void DrawResourcePanel()
	{
		// Both arrays are reallocated to match resources. Indices passed to UpdateText must stay
		// below resources.Length.
		text = new Text[resources.Length];
		amounts = new double[resources.Length];

		RectTransform trans = this.gameObject.GetComponent<RectTransform>();
		// Start at the parent's left edge and this rect's top. Each label then shifts right by its
		// own width.
		Vector2 pos = new Vector2(this.GetComponentInParent<RectTransform>().rect.xMin,
			trans.rect.yMax);
		
		
		// RESOURCES -------------------------------------------------------------------------------
		// background panel
		GameObject panelObj = new GameObject("Panel");
		panelObj.layer = gameObject.layer;						// layer
		panelObj.transform.SetParent(this.transform);
		
		UnityEngine.UI.Image image = panelObj.AddComponent<UnityEngine.UI.Image>();
		image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);				// color
		panelObj.transform.position = new Vector2(0, pos.y*2);			// position
		// The panel width scales with the number of resources: one resource gives an x scale of 2.
		panelObj.transform.localScale = new Vector2(text.Length*2, 0.7f);			// scale
		
		for(int i = 0; i < resources.Length; i++)
		{

			// text object
			GameObject resourceText = new GameObject("Text");
			resourceText.layer = gameObject.layer;						// layer
			resourceText.transform.SetParent(this.transform);
			
			text[i] = resourceText.AddComponent<Text>();
			amounts[i] = 0;
			text[i].text = resources[i] + ": " + amounts[i];			// text
			text[i].alignment = TextAnchor.MiddleCenter;				// alignment
			text[i].font = font;										// font
			text[i].color = Color.black;
			
			RectTransform rT = resourceText.GetComponent<RectTransform>();
			rT.SetSize(new Vector2(100, 30));
			rT.SetLeftTopPosition(new Vector2(pos.x, pos.y));
			// The labels are 100 wide, so the second label starts at xMin + 100.
			pos.Set(pos.x + rT.rect.width, pos.y);
		}
	}
	
	// sets up basic array of resources
	public string[] DefaultResources()
	{
		string[] resArr = new string[]{"Cells"};
		
		return resArr;
	}
	
	// updates a resource
	public void UpdateText(int i, double j)
	{
		amounts[i] = j;
		// The text is rebuilt from the name plus the double, e.g. "Cells: 3".
		text[i].text = resources[i] + ": " + amounts[i];
	}


	//defines the buttons for selecting optiosn and hovering
	public void DrawControls()
	{
		GameObject idleButObj = new GameObject("Idle Button");
		
		texts[0] = idleButObj.CreateButton(this.gameObject.GetComponent<Canvas>(), font);
		texts[0].text = "Idle";
		idleButObj.GetComponent<RectTransform>().SetRightBottomPosition(new Vector2(this.GetComponentInParent<RectTransform>().rect.xMax,
			this.GetComponentInParent<RectTransform>().rect.yMin));
        idleButObj.GetComponent<Button>().onClick.AddListener(() => SetCellsIdle(texts[0]));
    }

    public void SetCellsIdle(Text txt) {
        if (ic == null)
            ic = menu.levelManager.command;
        ic.SetCellsIdle(idle);
		// Worked trace: with idle false, units get false, the label reads "Wandering" and idle
		// becomes true. The next call sends true and shows "Idle".
		txt.text = (!idle) ? "Wandering" : "Idle";
		idle = (idle) ? false : true;
	}



    public void Credits() {
        string credits = "Alex Sample \n Sound Effects \n Interactive Developer \n Sam Placeholder \n Music";
    }
}
