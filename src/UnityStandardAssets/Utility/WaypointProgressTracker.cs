using UnityEngine;

namespace UnityStandardAssets.Utility
{
    // Ведёт цель по маршруту: цель переходит на следующую путевую точку, когда танк подъезжает к текущей
    public class WaypointProgressTracker : MonoBehaviour
    {
        public Transform[] route;                   // путевые точки маршрута
        public Transform target;                    // цель, к которой едет танк
        public float pointReachedRadius = 6f;       // на таком расстоянии точка считается пройденной
        private int progressNum;                    // номер текущей точки

        private void Awake()
        {
            progressNum = 0;
            target.position = route[0].position;
        }

        private void Update()
        {
            if (progressNum < route.Length - 1 && Vector3.Distance(transform.position, target.position) < pointReachedRadius)
            {
                progressNum++;
                target.position = route[progressNum].position;
            }
        }
    }
}
