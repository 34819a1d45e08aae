/*
 * Records which builder set the player picked and fades to the level scene, leaving the choice in
 * builderSelect on the static instance for other code to read. Menu fades back to the main menu
 * scene, and Quit exits the application.
 */
using UnityEngine;

[System.Serializable]
public class BuilderSelect : MonoBehaviour
{
    public string levelToLoad = "MainLevel";
    public string mainMenu = "MainMenu";
    public SceneFader sceneFader;
    public BuildManager buildManager;
    public string builderSelect = "Military";
    [System.NonSerialized]
    public static BuilderSelect instance;

    public virtual void Awake()
    {
        if (instance != null)
            Debug.LogError("More than one Build Select in scene!");
        instance = this;
    }

    public virtual void PlayMilitary()
    {
        builderSelect = "Military";
        sceneFader.FadeTo(levelToLoad);
    }

    public virtual void PlayElemental()
    {
        builderSelect = "Elemental";
        sceneFader.FadeTo(levelToLoad);
    }

    public virtual void Quit()
    {
        Application.Quit();
    }

    public virtual void Menu()
    {
        sceneFader.FadeTo(mainMenu);
    }
}
