/*
 * Represents one level on the level-select map. Start can add an icon under the radio button, Init
 * (called by LevelEnabler) enables the button and shows the stars, and Update shows the icon only
 * while the button is enabled. A click looks up the level in LevelSettings by worldIndex and
 * levelIndex, shows its title, passes the scene and indices to LevelSelect, and makes the play
 * button pop.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour 
{
    [SerializeField]
    LevelSelect _levelSelectScript;

    [SerializeField]
    SpriteText _levelName;

    [SerializeField]
    GameObject _levelIconPrefab;

    [SerializeField]
    GameObject _levelIcon;

    [SerializeField]
    GameObject[] _stars;

    public UIRadioBtn button;
    public GameObject starHolder;
    
    /// <summary>
    /// The -1 defaults are out of range, so a button whose indices were never set shows an error
    /// title and passes an empty scene.
    /// </summary>
    public int worldIndex = -1;
    public int levelIndex = -1;

    void Start()
    {
        if(_levelIconPrefab != null)
        {
            _levelIcon = Instantiate(_levelIconPrefab) as GameObject;
            _levelIcon.transform.parent = button.transform;
            // A z of -1 places the icon in front of the button.
            _levelIcon.transform.localPosition = new Vector3(0, 0, -1);
            _levelIcon.transform.localScale = Vector3.one * 0.5f;
        }
    }

	public void Init (int starRating, bool unlocked, bool played)
	{
        button.controlIsEnabled = unlocked;

        // Up to 3 stars are checked, and a star shows only if the level was played and its index
        // is below the rating: a rating of 2 lights the first two.
        for (int i = 0; i < 3; i++)
        {
            if(i < _stars.Length && _stars[i] != null)
            {
                _stars[i].active = played && i < starRating;
            }
        }

	}

    void Update()
    {
        if(_levelIcon != null)
        {
            _levelIcon.renderer.enabled = button.controlIsEnabled;
        }
    }

    public void Select()
    {
        button.Value = true;
        LevelButtonClicked();
    }

    public void LevelButtonClicked()
    {
        string levelTitle = string.Empty;
        string levelScene = string.Empty;

        LevelSettings.World[] worlds = LevelSettings.instance.worlds;

        // Out-of-range indices give an error title and leave the scene empty instead of throwing.
        if (worldIndex < 0 || worldIndex >= worlds.Length)
        {
            levelTitle = "Unknown world (error)";
        }
        else
        {
            LevelSettings.Level[] levels = worlds[worldIndex].levels;
            if (levelIndex < 0 || levelIndex >= levels.Length)
            {
                levelTitle = "Unknown level (error)";
            }
            else
            {
                LevelSettings.Level level = levels[levelIndex];
                levelTitle = level.title;
                levelScene = level.scene;
            }
        }

        _levelName.Text = levelTitle;
        _levelSelectScript.SetSelectedLevel(levelScene, worldIndex, levelIndex);

        (FindObjectOfType(typeof(LevelEnabler)) as LevelEnabler).PopPlayButton();
    }
}
