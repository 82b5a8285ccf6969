using UnityEngine;

public class AdvancedAiCarScript : MonoBehaviour
{
    public GameObject ReplacedCar;
    public GameObject DrivableCar;

    /// <summary>
    /// Happens once: the drivable copy takes the traffic car's place and joins the player's cars.
    /// </summary>
    public void ReplaceWithDrivableCar()
    {
        if (ReplacedCar == null)
        {
            DrivableCar.transform.position = transform.position;
            DrivableCar.transform.rotation = transform.rotation;
            DrivableCar.SetActive(true);
            gameObject.SetActive(false);

            GameObject.Find("GameManager").GetComponent<GameManager>().PM.PlayerCars.Add(DrivableCar);
            ReplacedCar = DrivableCar;
        }
    }
}
