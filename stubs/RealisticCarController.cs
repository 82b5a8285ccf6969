// Stand-in for Realistic Car Controller: the fields that this project sets and reads, no driving
// physics.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public float distance;
    public float height;
    public float heightOffset;
    public Transform playerCar;
    public Rigidbody playerRigid;
    public bool FollowPlayer;
}

public class RCCCarControllerV2 : MonoBehaviour
{
    public float speed;
}

public class RCCCarCameraConfig : MonoBehaviour
{
}
