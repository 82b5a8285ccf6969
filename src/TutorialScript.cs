/*
 * Shows the tutorial's seven step texts on TutorialLabel and ends the tutorial. StartTutorial sets
 * step 1, NextStep moves through the telling steps, and EnteredCar jumps to step 7. Once
 * GangstersKilled is set, Update clears GameManager's Tutorial flag, saves the game and hides the
 * tutorial. GameManager is found by name in Awake.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour
{
    public int AtTutorialStep;
    public bool GangstersKilled;
    public UILabel TutorialLabel;

    GameManager GM;

    /// <summary>
    /// Texts are indexed by step minus one, so step 1 shows the first text and step 7 the last.
    /// AtTutorialStep must stay between 1 and 7 whenever ShowStep runs.
    /// </summary>
    string[] StepTexts =
    {
        "Welcome to the city!\nDo missions for the families to earn money, gold bars and experience.",
        "Your money and gold bars are shown at the top of the screen.",
        "The pause menu holds the missions, the shop, your weapons, your skills and real estate.",
        "Every mission gives experience. Each new level gives you two skill points.",
        "Spend skill points in the skills menu on health, stamina and aiming.",
        "Walk to your car and get in.",
        "Open the weapons menu from the pause menu, pick a weapon and clear the gangster hideout."
    };

    private void Awake()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// The tutorial ends once FinishMission reports the gangster hideout cleared.
    /// </summary>
    void Update()
    {
        if (GangstersKilled)
        {
            GM.Tutorial = false;
            // The save comes before hiding, and hiding stops further Updates, so this runs once.
            GM.SAVE.SaveGame(false);
            gameObject.SetActive(false);
        }
    }

    public void StartTutorial()
    {
        AtTutorialStep = 1;
        ShowStep();
    }

    /// <summary>
    /// Steps 1 to 5 only tell; step 6 waits for the car and step 7 for the fight.
    /// </summary>
    public void NextStep()
    {
        // From step 5 it moves to 6 and stops there. At steps 6 and 7 it does nothing.
        if (AtTutorialStep < 6)
        {
            AtTutorialStep++;
            ShowStep();
        }
    }

    public void EnteredCar()
    {
        // EnteredCar sets step 7 from any step, even one before 6.
        AtTutorialStep = 7;
        ShowStep();
    }

    void ShowStep()
    {
        TutorialLabel.text = StepTexts[AtTutorialStep - 1];
    }
}
