using UnityEngine;

public class ArrowIndicator : MonoBehaviour
{
    GameManager GM;

    /// <summary>
    /// Called while the arrow may still be hidden and asleep, so it looks up GameManager itself.
    /// </summary>
    public void CheckMission()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        gameObject.SetActive(GM.HasMission);
    }

    /// <summary>
    /// Points at the package until it is picked up, then at its delivery spot. A steal-car mission
    /// has a goal only once its delivery spot is shown.
    /// </summary>
    void Update()
    {
        GameObject Goal = null;

        if (GM.CurrentMissionType == 1 && GM.CarDeliverySpot != null && GM.CarDeliverySpot.activeSelf)
        {
            Goal = GM.CarDeliverySpot;
        }

        if (GM.CurrentMissionType == 2)
        {
            Goal = GM.HasPackage ? GM.PackageDeliverySpot : GM.TargetPackage;
        }

        if (Goal != null)
        {
            transform.LookAt(Goal.transform.position);
        }
    }
}
