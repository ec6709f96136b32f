using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    // Держит ось вращения на pivotLocalPos, а камеру - на camDistance позади неё, ближе, если между ними препятствие
    public class ProtectCameraFromWallClip : MonoBehaviour
    {
        public float camDistance;                   // расстояние камеры от оси вращения
        public Vector3 pivotLocalPos;               // положение оси вращения в риге
        public float closestDistance = 0.5f;        // насколько ближе препятствия ставить камеру
        public int[] layers;                        // слои препятствий
        private Transform m_Cam;
        private Transform m_Pivot;
        private int layerMask;

        private void Awake()
        {
            m_Cam = GetComponentInChildren<Camera>().transform;
            m_Pivot = m_Cam.parent;
            foreach (int i in layers)
                layerMask |= 1 << (i & 31);
        }

        private void LateUpdate()
        {
            m_Pivot.localPosition = pivotLocalPos;
            float distance = camDistance;
            RaycastHit hit;
            if (Physics.Raycast(m_Pivot.position, -m_Pivot.forward, out hit, camDistance, layerMask))
            {
                distance = Mathf.Clamp(Vector3.Distance(m_Pivot.position, hit.point) - closestDistance, 0, camDistance);
            }
            m_Cam.localPosition = -Vector3.forward * distance;
        }
    }
}
