using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    // Основа камеры: риг -> ось вращения (pivot) -> камера; риг следует за целью
    public abstract class PivotBasedCameraRig : MonoBehaviour
    {
        [SerializeField] protected Transform m_Target;      // объект, за которым следует риг
        protected Transform m_Pivot;                        // ось вращения камеры
        protected Transform m_Cam;                          // трансформ камеры
        [HideInInspector] public Vector3 lastCameraPosition;    // где камера в этом кадре
        [HideInInspector] public Vector3 lastCameraForward;     // куда камера смотрит в этом кадре

        protected virtual void Awake()
        {
            m_Cam = GetComponentInChildren<Camera>().transform;
            m_Pivot = m_Cam.parent;
        }

        private void LateUpdate()
        {
            FollowTarget(Time.deltaTime);
        }

        protected abstract void FollowTarget(float deltaTime);
    }
}
