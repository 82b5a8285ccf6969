using UnityEngine;

public class GameCameraScript : MonoBehaviour
{
    RCCCarCamera CarCamera;

    private void Awake()
    {
        CarCamera = GetComponent<RCCCarCamera>();
    }

    /// <summary>
    /// The on-foot camera: distance behind and height above its target, looking at the point
    /// heightOffset above it. SetCamera sets the three values.
    /// </summary>
    void LateUpdate()
    {
        if (CarCamera.FollowPlayer)
        {
            Transform Target = CarCamera.playerCar;
            transform.position = Target.position - Target.forward * CarCamera.distance + Vector3.up * CarCamera.height;
            transform.LookAt(Target.position + Vector3.up * CarCamera.heightOffset);
        }
    }
}
