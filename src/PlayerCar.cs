using UnityEngine;

public class PlayerCar : MonoBehaviour
{
    public GameObject Waypoints;
    public GameObject[] CWP;
    public GameObject CarDoor;
    public int CarType;
    public int CarReward;
    public GameObject MergedModel;
    public GameObject SeparateModel;

    /// <summary>
    /// The separate model has a door of its own, which swings while the character gets in or out.
    /// </summary>
    public void SwitchToMergedModel(bool Merged)
    {
        MergedModel.SetActive(Merged);
        SeparateModel.SetActive(!Merged);
    }

    public void SwitchToDrivingMode(bool Driving)
    {
        GetComponent<RCCCarControllerV2>().enabled = Driving;
        GetComponent<RCCCarCameraConfig>().enabled = Driving;
        enabled = Driving;
    }
}
