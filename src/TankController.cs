using UnityEngine;

// Управление танком: колёсной физики здесь нет, танк сам двигает и поворачивает свой трансформ
public class TankController : MonoBehaviour
{
    [SerializeField] private float m_MaxSteerAngle = 30f;      // угол поворота при полном отклонении руля, градусы
    [SerializeField] private float m_MaxSpeed = 10f;           // максимальная скорость вперёд, м/с
    [SerializeField] private float m_ReverseSpeed = 4f;        // максимальная скорость назад, м/с
    [SerializeField] private float m_Acceleration = 5f;        // разгон и торможение, м/с²
    [SerializeField] private float m_TurnSpeed = 60f;          // поворот корпуса на полной скорости и полном руле, градусы/с

    public float MaxSteerAngle { get { return m_MaxSteerAngle; } }
    public float MaxSpeed { get { return m_MaxSpeed; } }
    public float CurrentSpeed { get; private set; }            // скорость вдоль корпуса, назад - отрицательная
    public float CurrentSteerAngle { get; private set; }
    public float AccelInput { get; private set; }
    public float BrakeInput { get; private set; }

    public void Move(float steering, float accel, float footbrake, float handbrake)
    {
        steering = Mathf.Clamp(steering, -1, 1);
        AccelInput = accel = Mathf.Clamp01(accel);
        BrakeInput = footbrake = -1 * Mathf.Clamp(footbrake, -1, 0);
        handbrake = Mathf.Clamp01(handbrake);
        CurrentSteerAngle = steering * m_MaxSteerAngle;

        // педаль тормоза сначала тормозит, затем включает задний ход
        float targetSpeed = (accel * m_MaxSpeed - footbrake * m_ReverseSpeed) * (1 - handbrake);
        float step = m_Acceleration * Time.fixedDeltaTime;
        CurrentSpeed += Mathf.Clamp(targetSpeed - CurrentSpeed, -step, step);

        // как у машины: задним ходом руль поворачивает в обратную сторону
        transform.rotation = transform.rotation * Quaternion.Euler(0, steering * m_TurnSpeed * CurrentSpeed / m_MaxSpeed * Time.fixedDeltaTime, 0);
        transform.position = transform.position + transform.forward * CurrentSpeed * Time.fixedDeltaTime;
    }
}
