using UnityEngine;

public class PooledLabelScript : MonoBehaviour
{
    public GameObject DollarsIcon;
    public Vector3 TargetPosition;
    public bool DoFollow;

    GameManager GM;
    float ShownTime;

    private void Awake()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// After 1.5 seconds the label hides itself and waits, disabled, for SpawnPooledTextLabel.
    /// </summary>
    void Update()
    {
        if (DoFollow)
        {
            // Placed as SpawnPooledTextLabel places it: 2 units above, centred on the screen.
            Vector3 scrpos = GM.GameCamera.GetComponent<Camera>().WorldToScreenPoint(new Vector3(TargetPosition.x, TargetPosition.y + 2, TargetPosition.z));
            transform.localPosition = new Vector3(scrpos.x - (Screen.width / 2), scrpos.y - (Screen.height / 2), 0);
        }

        ShownTime = ShownTime + Time.deltaTime;
        if (ShownTime > 1.5f)
        {
            ShownTime = 0;
            DollarsIcon.SetActive(false);
            gameObject.SetActive(false);
            enabled = false;
        }
    }
}
