using UnityEngine;

public class AdmobLoadingScreen : MonoBehaviour
{
    /// <summary>
    /// The first Update comes after every Start has run: the start-up ad is asked for and the
    /// loading screen closes.
    /// </summary>
    void Update()
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().ShowAdvertisement();
        gameObject.SetActive(false);
    }
}
