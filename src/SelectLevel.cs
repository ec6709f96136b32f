/*
 * Builds the level select screen: Start reads the stored level, then ReadLevelParams asks
 * LevelsManager about access and completion for three levels and marks each button and label.
 * LoadLevel and Play both end in Play, which stores the choice and loads the loading scene only if
 * that level is unlocked; Escape goes back to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public struct LevelParams
{
    public bool enabled;
    public bool complete;
}
public class SelectLevel : MonoBehaviour
{
    private int currentLevel;
    private LevelParams[] levelParams;

    public Button[] buttons;
    public Text[] texts;

    // Use this for initialization
    void Start()
    {
        currentLevel = LevelsManager.CurrentLevel;
        ReadLevelParams();
    }

    // Update is called once per frame
    void Update()
    {
		if (Input.GetKeyUp(KeyCode.Escape))
			Escape ();
    }
    private void ReadLevelParams()
    {
        // Fixed at three levels, so buttons and texts each need at least three entries.
        levelParams = new LevelParams[3];

        for (int i = 0; i < levelParams.Length; i++)
        {
            levelParams[i].enabled = LevelsManager.CheckLevelAccess(i);
            levelParams[i].complete = LevelsManager.CheckLevelComplete(i);

            if (i == 0) levelParams[i].enabled = true; //первый уровень всегда открыт

            texts[i].text = string.Empty;

            if (!levelParams[i].enabled)
            {
                buttons[i].GetComponent<Image>().color = new Color(0.392f, 0.392f, 0.392f, 200.0f / 255);
                buttons[i].enabled = false;
                texts[i].text = "closed";
            }

            // This runs after the lock check, so "complete" replaces "closed" for a finished
            // level.
            if (levelParams[i].complete)
                texts[i].text = "complete";
            
        }
    }
    public void Play()
    {
        UISounds.PlayClick();
        if (levelParams[currentLevel].enabled)
        {
            LevelsManager.CurrentLevel = currentLevel;
            Application.LoadLevel("Loading");            
        }
    }

	public void Escape()
	{
		UISounds.PlayClick();
		Application.LoadLevel("MainMenu");   
	}
    public void LoadLevel(int level)
    {
        currentLevel = level;
        Play();
    }
}
