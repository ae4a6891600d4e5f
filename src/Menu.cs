/*
 * Runs the in-game menu on a canvas. It builds Quit and Pause buttons and a song dropdown at the
 * canvas's top-right, pauses from the keyboard, and shows or hides itself through a CanvasGroup.
 * Awake caches the Canvas that the Quit button is parented to, so DrawMenu must run after Awake.
 * Pausing works by switching Time.timeScale, and the P key, the Pause key and the Pause button all
 * share that switch.
 */
using UnityEngine;
using UnityEngine.UI;
using MyExtensions;
using UnityEngine.Events;

public class Menu : MonoBehaviour
{

    private Canvas master;
    public Font font;

    public GameObject dropDownPrefab;

    public SongList songList;

    public LevelManager levelManager;


    void Awake()
    {
        master = this.gameObject.GetComponent<Canvas>();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Pause))
        {
            Pause();
        }
    }


    public void DrawMenu()
    {
        //create buttons
        //quit button
        GameObject myButtonObject = new GameObject ("Quit Button");

        Text text = myButtonObject.CreateButton(master, font);

        text.text = "Quit";

        text.GetComponent<RectTransform>().SetSize(new Vector2(75, 30));

        RectTransform rt = myButtonObject.GetComponent<RectTransform>();
        
        rt.SetSize(new Vector2(75, 30));

        // GetComponentInParent checks this object first, so the positions come from this canvas's
        // own rect. The two buttons sit 35 and 70 units below its top edge.
        rt.SetRightTopPosition(new Vector2( GetComponentInParent<RectTransform>().rect.xMax, GetComponentInParent<RectTransform>().rect.yMax - 35));
        Debug.Log(GetComponentInParent<RectTransform>().rect.xMax + " " + GetComponentInParent<RectTransform>().rect.yMax);

        myButtonObject.GetComponent<Button>().onClick.AddListener(() => QuitGame());


        GameObject myPauseObject = new GameObject ("Pause Button");

        text = myPauseObject.CreateButton(gameObject.GetComponent<Canvas>(), font);

        text.text = "Pause";

        text.GetComponent<RectTransform>().SetSize(new Vector2(75, 30));

        rt = myPauseObject.GetComponent<RectTransform>();
        
        rt.SetSize(new Vector2(75, 30));

        rt.SetRightTopPosition(new Vector2( GetComponentInParent<RectTransform>().rect.xMax, GetComponentInParent<RectTransform>().rect.yMax - 70));

        myPauseObject.GetComponent<Button>().onClick.AddListener(() => Pause());

        
        //song select box
        if(dropDownPrefab != null)
        {
            GameObject songDropDown = Instantiate(dropDownPrefab);
            songDropDown.GetComponent<RectTransform>().SetParent(this.transform);
            songDropDown.GetComponent<RectTransform>().SetRightTopPosition(new Vector2(GetComponentInParent<RectTransform>().rect.xMax - 100 , GetComponentInParent<RectTransform>().rect.yMax));
            songDropDown.GetComponent<Dropdown>().ClearOptions();
            // Dropdown indices follow the order that GetSongNames returns, and SetSong hands that
            // index to the song list.
            songDropDown.GetComponent<Dropdown>().AddOptions(songList.GetSongNames());
            songDropDown.GetComponent<Dropdown>().RefreshShownValue();

            songDropDown.GetComponent<Dropdown>().onValueChanged.AddListener(delegate {
                SetSong(songDropDown.GetComponent<Dropdown>().value);
            });
        }
        else
        {
            Debug.Log("No songlist prefab found, could not initialize.");
        }
    }


    /// <summary>
    /// Expects a CanvasGroup on this object. Any alpha above zero hides the menu and stops it
    /// taking input, and an alpha of zero restores full opacity and input.
    /// </summary>
    public void SetVisible()
    {
        if(gameObject.GetComponent<CanvasGroup>().alpha > 0)
        {
            gameObject.GetComponent<CanvasGroup>().alpha = 0;
            gameObject.GetComponent<CanvasGroup>().interactable = false;
        }
        else
        {
            gameObject.GetComponent<CanvasGroup>().alpha = 1;
            gameObject.GetComponent<CanvasGroup>().interactable = true;
        }
    }


    public void SetSong(int index)
    {
        songList.SetCurrentSong(index);
    }

    public void RestartGame()
    {
        levelManager.Restart();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    void Pause()
    {
        // Any scale below 1, not only 0, resumes at 1, and a scale of 1 or above pauses at 0.
        Time.timeScale = (Time.timeScale < 1) ? 1 : 0;
    }
}
