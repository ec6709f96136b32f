using System;
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Cameras
{
    /// <summary>
    /// One camera view preset. mouseSensity is filled in by TankCam.Start from
    /// relativeMouseSencity.
    /// </summary>
    [Serializable]
    public class ZoomStats
    {
        public float relativeMouseSencity;      // коэффициент чувствительности мышки/тача при переключении на данный вид
        [HideInInspector]
        public float mouseSensity;              // чувствительность мышки/тача при переключении на данный вид - будет растчитана по relativeMouseSencity
        public float pivotHeight;
        public float camDistance;               // расстояние камеры от оси вращения
        public float fildOfView;                // поле зрения камеры
        public Transform pointOfView;           // трансформ объекта, который камера будет снимать данным видом
    }

	/// <summary>
	/// Orbit camera rig driven by a single tracked touch. The last TankCam to run Awake becomes
	/// Instance.
	/// </summary>
	public class TankCam : PivotBasedCameraRig
    {
        private const float k_LookDistance = 100f;      // This is how far in front of the camera the camera's focus will be, when not looking about.

        public static TankCam Instance;

        [SerializeField] private float m_MoveSpeed = 1f;                      // How fast the rig will move to keep up with the target's position.   
        [Range(0f, 10f)]
        [SerializeField] private float m_TurnSpeed = 1.5f;                      // How fast the rig will rotate from user input.
        [SerializeField] private float m_TurnSmoothing = 0.1f;                  // How much smoothing to apply to the turn input, to reduce mouse-turn jerkiness
        [SerializeField] private float m_TiltMax = 75f;                         // The maximum value of the x axis rotation of the pivot.
        [SerializeField] private float m_TiltMin = 45f;                         // The minimum value of the x axis rotation of the pivot.
        [SerializeField] private bool m_LockCursor = false;                     // Whether the cursor should be hidden and locked.
        [SerializeField] private bool m_VerticalAutoReturn = false;             // set wether or not the vertical axis should auto return

        public float startLookAngle = 0;        // начальное положение камеры относительно корпуса
        private float m_LookAngle;              // Углы поворота камеры (горизонтальыый и вертикальный)
        private float m_TiltAngle;
        private Vector3 m_PivotEulers;                  // Pivot rotation - оси вращения
        private Quaternion m_PivotTargetRot;            // целевой угол поворота оси вращения
        private Quaternion m_TransformTargetRot;        // целевой угол поворота корпуса камеры



        //-------------------------------------------------
        private float smoothX;
        private float smoothY;
        private float smoothXvelocity;
        private float smoothYvelocity;
        private bool isTouch;
        private int toucheId;
        public float relativeMouseSencity;      // базовое значение чувствительности мышки/тача
        private float mouseSensity;             // текущее значение чувствительности мышки/тача

        private Vector2 lastPosition;
        private float divs = 1;

        public Camera cam;                      // камера
        public ProtectCameraFromWallClip camScript;     // скрипт камеры

        private bool isZoom;                    // переключение видов запрещено, если остались какие-либо остаточные движения камеры 
        public int zoomLevel;                   // текущий индекс массива видов
        public ZoomStats[] zooms;               // массив различных видов
        Rect[] noToucheZones = new Rect[2];     // области, на которые не реагируют тачи - нужны для того, чтобы наведение камеры не срабатывало при переключении видов и при переключении 

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
            Cursor.lockState = m_LockCursor ? CursorLockMode.Locked : CursorLockMode.None;
            Cursor.visible = !m_LockCursor;
            m_PivotEulers = m_Pivot.rotation.eulerAngles;

            m_PivotTargetRot = m_Pivot.transform.localRotation;
            m_TransformTargetRot = transform.localRotation;
            // Height-to-width ratio, used to scale vertical touch movement, e.g. a 1920 × 1080
            // screen gives 0.5625.
            divs = (float)Screen.height / Screen.width;
            m_LookAngle = startLookAngle;
            // формирование зоны, в которой тачи не срабатывают
            noToucheZones[0] = new Rect(0f, 0 , 0.25f * Screen.width, 0.25f * Screen.width);
            // Zones are in pixels from the bottom-left, like touch positions, and both heights are
            // measured in screen widths. The right zone starts at 85% of the width and runs past
            // the edge. They are computed once, so later resolution changes are not picked up.
            noToucheZones[1] = new Rect(0.85f * Screen.width, 0, 0.25f * Screen.width, 0.6f * Screen.width);
        }

        private void Start()
        {
            foreach (ZoomStats zoom in zooms)
            {
                // Sensitivity per pixel of screen width, e.g. relative 90 on an 1800-pixel-wide
                // screen gives 0.05.
                zoom.mouseSensity = zoom.relativeMouseSencity / Screen.width;
            }
            zoomLevel = 0;
            // This must come after the loop above, because SetCam copies the view's mouseSensity.
            SetCam(zoomLevel);
        }

        protected void Update()
        {
            HandleRotationMovement();
            if (m_LockCursor && Input.GetKeyDown(KeyCode.Escape))
            {
                Cursor.lockState = m_LockCursor ? CursorLockMode.Locked : CursorLockMode.None;
                Cursor.visible = !m_LockCursor;
            }
        }


        /// <summary>
        /// Releases the cursor so a disabled rig never leaves it hidden or locked.
        /// </summary>
        private void OnDisable()
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }


        /// <summary>
        /// Each call moves a deltaTime × m_MoveSpeed fraction of the gap, e.g. 2% at speed 1 and
        /// 0.02 s, so a new target is reached gradually rather than jumped to.
        /// </summary>
        protected override void FollowTarget(float deltaTime)
        {
            if (m_Target == null) return;
            // ищем позицию камеры как интерполяцию между текущей позицией и позицией объекта.
            transform.position = Vector3.Lerp(transform.position, m_Target.position, deltaTime * m_MoveSpeed);
        }


        private void HandleRotationMovement()
        {
            // While time is stopped no touches are read, so a touch that begins during a pause is
            // never picked up.
            if (Time.timeScale < float.Epsilon)
                return;

            // read input from mobile controls
            float x = 0f;
            float y = 0f;
            if (isTouch)                     // если было начато управление тачем - продолжаем его
            {
                // Tracking is dropped unless the same finger is found below and has not ended.
                isTouch = false;     // если ничего не происходит с тачем - управлене прекращаем
                if (Input.touchCount > 0)   // если есть какие-либо тачи
                {
                    foreach (Touch touch in Input.touches)      // ищем среди них старый тач
                    {
                        if (touch.fingerId == toucheId)   // если нашли - есть шанс продолжить управление
                        {
                            // An ended touch gives no movement this frame and stops tracking.
                            if (touch.phase != TouchPhase.Ended)
                            {
                                isTouch = true;     // движение продолжается - разлочиваемся
                                // Movement in pixels since the last frame, scaled by the current
                                // view's sensitivity.
                                Vector2 delta = touch.position - lastPosition;
                                lastPosition = touch.position;
                                delta *= mouseSensity;
                                x = delta.x;
                                y = delta.y * divs;
                            }
                            break;
                        }
                    }

                }    // если нет - прекращаем управление
            }
            else
            {
                // если нет тача, управлениие которым активно, то ищем новый тач - другой палец, прикоснувшийся к экрану
                if (Input.touchCount > 0)
                {
                    foreach (Touch touch in Input.touches)
                    {
                        // Only a touch beginning this frame can take over, so a finger already on
                        // the screen is ignored until it is lifted and pressed again.
                        if (touch.phase == TouchPhase.Began)
                        {
                            bool offGame = true;
                            foreach (Rect zone in noToucheZones)
                            {
                                // A touch that starts in any no-touch zone is never tracked, even
                                // if it later moves out of the zone.
                                if (zone.Contains(touch.position)) offGame = false;
                            }
                            if (offGame)
                            {
                                isTouch = true;
                                toucheId = touch.fingerId;
                                lastPosition = touch.position;
                                // The first qualifying touch wins.
                                break;
                            }
                        }
                    }
                }
            }
            //Smoothing (copied from the 'Follow' script
            if (m_TurnSmoothing > 0)
            {
                // Lerp clamps t; with the default smoothing of 0.1 at 0.02 s, t is only 0.002 per
                // frame.
                smoothX = Mathf.Lerp(smoothX, x, m_TurnSmoothing * Time.deltaTime);
                smoothY = Mathf.Lerp(smoothY, y, m_TurnSmoothing * Time.deltaTime);
            }
            else
            {
                smoothX = x;
                smoothY = y;
            }
            
            //adjust the look angle by an amount proportional to the turn speed and horizontal input
            m_LookAngle += smoothX * m_TurnSpeed;

            //rotate the rig transform on the Y axis
            m_TransformTargetRot = Quaternion.Euler(0, m_LookAngle, 0);

            //handle tilt
            if (m_VerticalAutoReturn)
            {
                //if auto return is true, then set the tilt angle according to the target X value (used for mobile tilt control)
                m_TiltAngle = y > 0 ? Mathf.Lerp(0, -m_TiltMin, y) : Mathf.Lerp(0, m_TiltMax, -y);
            }
            else
            {
                //decrease the pivot tild angle according to the speed and vertical input
                m_TiltAngle -= y * m_TurnSpeed;

                //clamp the tilt angle to the limits set in the inspector
                m_TiltAngle = Mathf.Clamp(m_TiltAngle, -m_TiltMin, m_TiltMax);

            }

            // set the target rotation for the pivot to local euler angles, returned as a rotation around the x axis
            m_PivotTargetRot = Quaternion.Euler(m_TiltAngle, m_PivotEulers.y, m_PivotEulers.z);

            // if smoothing is on, update rotation using slerp, otherwise just set the rotation
            if (m_TurnSmoothing > 0)
            {
                // Both tilt branches keep m_TiltAngle between -m_TiltMin and m_TiltMax (-45 to 75
                // degrees by default), since Mathf.Lerp clamps its t.
                m_Pivot.localRotation = Quaternion.Slerp(m_Pivot.localRotation, m_PivotTargetRot, m_TurnSmoothing * Time.deltaTime);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, m_TransformTargetRot, m_TurnSmoothing * Time.deltaTime);
            }
            else
            {
                m_Pivot.localRotation = m_PivotTargetRot;
                transform.localRotation = m_TransformTargetRot;
            }
            lastCameraPosition = m_Cam.position;
            lastCameraForward = m_Cam.forward;
        }

        /// <summary>
        /// Смена вида + корректировка свойств камеры
        /// </summary>
        public void Zoom()
        {
            // Wraps to the first view after the last one. With an empty zooms array, SetCam throws
            // IndexOutOfRangeException.
            if (++zoomLevel >= zooms.Length) zoomLevel = 0;
            SetCam(zoomLevel);
        }

        /// <summary>
        /// Установка камеры с учётом настроек с индексом zoomLvl
        /// </summary>
        /// <param name="zoomLvl">индекс настроек в массиве</param>
        public void SetCam(int zoomLvl)
        {
            // zoomLvl must be a valid index into zooms. The current sensitivity is replaced with
            // the view's value, and the new target is approached gradually through FollowTarget.
            camScript.camDistance = zooms[zoomLvl].camDistance;
            camScript.pivotLocalPos = new Vector3(0, zooms[zoomLvl].pivotHeight, 0);
            mouseSensity = zooms[zoomLvl].mouseSensity;
            // устанавливаем новый трансформ для наведения камеры
            m_Target = zooms[zoomLvl].pointOfView;
            // изменяем угол обзора   -  нужен для эффектного наведения удалённых объектов
            cam.fieldOfView = zooms[zoomLvl].fildOfView;
        }
    }
}
