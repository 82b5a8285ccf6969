using UnityEngine;

public class PopMenu : MonoBehaviour
{
    public bool PopOpen;
    public UILabel TextLabel;
    public UITexture Picture;
    public UILabel Button1Label;
    public UILabel Button2Label;

    int CurrentAction;
    bool IsNotice;
    GameManager GM;

    private void Awake()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// Type 1 shows Image. A question (Notice false) offers Yes and No; a notice offers OK, and a
    /// second button only when Button2Text is given. Button texts that are not empty replace the
    /// default words.
    /// </summary>
    public void NewPopMenu(int Type, bool Notice, int Action, string Text, Texture2D Image, bool Fade, string Button1Text, string Button2Text)
    {
        PopOpen = true;
        gameObject.SetActive(true);
        CurrentAction = Action;
        IsNotice = Notice;

        TextLabel.text = Text;
        Picture.mainTexture = Type == 1 ? Image : null;
        Picture.gameObject.SetActive(Type == 1);

        Button1Label.text = Button1Text != "" ? Button1Text : (Notice ? "OK" : "Yes");
        Button2Label.text = Button2Text != "" ? Button2Text : "No";
        Button2Label.gameObject.SetActive(!Notice || Button2Text != "");
    }

    public void CloseMenu()
    {
        PopOpen = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Yes on a question does its Action; OK on a notice only closes it.
    /// </summary>
    public void Button1()
    {
        CloseMenu();

        if (IsNotice)
        {
            return;
        }

        if (CurrentAction == 1)
        {
            GM.AcceptMission_StealCar();
        }

        if (CurrentAction == 2)
        {
            GM.AcceptMission_Package();
        }

        // The weapon is picked first. Closing the weapons menu outside a building asks question 7.
        if (CurrentAction == 3)
        {
            GM.ShowWeaponMenu();
        }

        if (CurrentAction == 5)
        {
            GM.ShowShopMenuTab_2();
        }

        if (CurrentAction == 7)
        {
            GM.AcceptMission_Shootout();
        }

        if (CurrentAction == 20)
        {
            Application.OpenURL("market://details?id=" + GM.BundleIndentifier);
        }

        if (CurrentAction == 21)
        {
            GM.PM.CurrentBuilding.ExitBuilding();
        }
    }

    /// <summary>
    /// "Watch video" on a reward notice (Action 22) pays the stored reward once more.
    /// </summary>
    public void Button2()
    {
        CloseMenu();

        if (CurrentAction == 22)
        {
            AdsHandler.Instance.ShowRewardedVideo(PayDoubleReward);
        }
    }

    void PayDoubleReward()
    {
        GM.Money = GM.Money + PlayerPrefs.GetInt("DoubleReward");
        GM.SAVE.SaveGame(false);
        GM.UpdateMoneyLabel();
    }
}
