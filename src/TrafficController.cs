/*
 * Holds the traffic cars, which the host scene fills with six.
 */
using UnityEngine;

public class TrafficController : MonoBehaviour
{
    public GameObject[] AiCars;
}
