// Stand-in for Standard Assets' third-person character: the character's Animator, and the walk
// along the waypoints that GameManager.SetPlayerWaypoints lays round a car.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public Animator m_Animator;

        void Awake()
        {
            m_Animator = GetComponent<Animator>();
        }
    }

    public class ThirdPersonUserControl : MonoBehaviour
    {
        public List<GameObject> PlayerWaypoints = new List<GameObject>();
        public bool WalkingWaypoints;
        const float WalkSpeed = 2.5f;

        /// <summary>
        /// Walks to the last point in the list and drops it once reached. At the end of the list,
        /// which is the car's CWP_1, it hands the car back to GameManager.SetPlayerWaypoints.
        /// </summary>
        void Update()
        {
            if (WalkingWaypoints)
            {
                GameObject Point = PlayerWaypoints[PlayerWaypoints.Count - 1];
                Vector3 Target = new Vector3(Point.transform.position.x, transform.position.y, Point.transform.position.z);
                float Step = WalkSpeed * Time.deltaTime;

                if (Vector3.Distance(Target, transform.position) > Step)
                {
                    transform.LookAt(Target);
                    transform.position = transform.position + transform.forward * Step;
                }
                else
                {
                    transform.position = Target;
                    PlayerWaypoints.RemoveAt(PlayerWaypoints.Count - 1);
                    if (PlayerWaypoints.Count == 0)
                    {
                        WalkingWaypoints = false;
                        GameObject.Find("GameManager").GetComponent<GameManager>().SetPlayerWaypoints(Point.transform.parent.parent.gameObject);
                    }
                }
            }
        }
    }
}
