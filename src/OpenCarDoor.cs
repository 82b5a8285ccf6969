using UnityEngine;

public class OpenCarDoor : MonoBehaviour
{
    public bool StartAnimation;

    const float SwingTime = 5.4f;
    const float OpenAngle = 70;
    float AnimationTime;
    float DoorAngle;

    /// <summary>
    /// Over the 5.4 seconds of the enter or exit animation the door swings open and shut again.
    /// </summary>
    void Update()
    {
        if (StartAnimation)
        {
            AnimationTime = AnimationTime + Time.deltaTime;
            float Angle = 0;

            if (AnimationTime < SwingTime)
            {
                Angle = OpenAngle * System.Math.Min(AnimationTime, SwingTime - AnimationTime) / (SwingTime / 2);
            }
            else
            {
                StartAnimation = false;
                AnimationTime = 0;
            }

            transform.Rotate(0, DoorAngle - Angle, 0);
            DoorAngle = Angle;
        }
    }
}
