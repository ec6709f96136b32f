using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float damage;                    // урон
    public Vector3 direction;               // направление в пространстве
    public float velocity;                  // скорость пули
    public float lifeTime;                  // время жизни пули
    public float explosionRadius = -1;      // радиус разрушения
    private Vector3 lastPos;
    private int layerMask;                  // битовая маска - какие слои объекты пуля будет проверять
    private bool boom;                      // пора ли уничтожить пулю
    public GameObject hitParticlePrefab;    // префаб объекта для анимации удара пули
    private float invExplRadius;            // обратное значение explosionRadius

    public int[] layers;                    // какие слои объекты пуля будет проверять

    private void Start()
    {
        lastPos = transform.position;
        layerMask = 0;
        foreach (int i in layers)
            layerMask |= (1 << (i & 31));       // формируем битовую маску слоёв
        // Only read when explosionRadius > 0, so the default of -1 never reaches the damage
        // formula.
        invExplRadius = 1 / explosionRadius;    // обратное значение explosionRadius
    }

    void Update()
    {
        Solve();
    }

    void Solve()
    {
        // A hit sets boom, and the bullet is destroyed here one frame later, after it has been
        // moved onto the hit point.
        if (boom)
        {
            Destroy(gameObject);
            return;
        }
        if (lifeTime > 0)
        {
            lifeTime -= Time.deltaTime;
        }
        else
        {
            // There is no return here. Destroy takes effect at the end of the frame, so this last
            // step still moves the bullet and can still hit.
            Destroy(gameObject);
        }

        // This is the distance covered this frame, e.g. velocity 200 and deltaTime 0.02 give 4
        // units. The ray spans all of it, so a fast bullet cannot skip past a thin collider.
        float len = velocity * Time.deltaTime;
        Vector3 newPos = lastPos + direction * len;

        RaycastHit hit;
        if (Physics.Raycast(lastPos, direction, out hit, len, layerMask))
        {
            newPos = hit.point;     // конечная точка - точка столкновения
            if (explosionRadius > 0)    // если пуля разрывная
            {
                Collider[] colliders = Physics.OverlapSphere(newPos, explosionRadius, layerMask);   // то обходим все объекты в ней
                // A body with several colliders is found once per collider; this list makes it
                // take damage and force only once.
                List<Rigidbody> processedObjects = new List<Rigidbody>();   // список обработанных объектов
                // проходим по всем найденным в радиусе поражения элементам
                for (int i = 0; i < colliders.Length; i++)
                {
                    // если у объекта нет коллайдера - пропускаем
                    if (colliders[i].attachedRigidbody == null) continue;
                    // если объект - это источник пули - пропускаем
                    if (colliders[i].attachedRigidbody == hit.collider.attachedRigidbody) continue;
                    // если объект обработан - пропускаем
                    bool isProcesseds = false;
                    foreach (Rigidbody processedObject in processedObjects)
                    {
                        if (colliders[i].attachedRigidbody == processedObject)
                        {
                            isProcesseds = true;
                            break;
                        }
                    }
                    if (isProcesseds) continue;

                    // рассчитываем урон, получаемый объектом
                    float radius = Vector3.Distance(colliders[i].attachedRigidbody.transform.position, newPos);
                    Vector3 direction = (colliders[i].attachedRigidbody == hit.collider.attachedRigidbody) ? transform.forward : (colliders[i].attachedRigidbody.transform.position - newPos).normalized;
                    // Linear falloff from the body's origin: damage 100, radius 5 and distance 2
                    // give 100 × 0.2 × 3 = 60. A distance of 5 or more gives 0.
                    float demage = damage * invExplRadius * Mathf.Clamp(explosionRadius - radius, 0f, explosionRadius);
                    colliders[i].attachedRigidbody.gameObject.SendMessage("Hit", demage);
                    // The impulse is 20 times the falloff fraction, so 12 in the example above.
                    colliders[i].attachedRigidbody.AddForceAtPosition(demage * 20 * direction / damage, newPos, ForceMode.Impulse);
                    // добавляем объект в список обработанных
                    processedObjects.Add(colliders[i].attachedRigidbody);
                }
                // обрабатываем объект, в которой, собственно, попала пуля
                if (hit.collider.attachedRigidbody != null)
                {
                    // The body that was hit directly is skipped in the loop and takes full damage
                    // here.
                    hit.collider.attachedRigidbody.gameObject.SendMessage("Hit", damage);
                    hit.collider.attachedRigidbody.AddForceAtPosition(20 * transform.forward, newPos, ForceMode.Impulse);
                }
                else
                {
                    // Without a rigidbody, the message goes to the root object of the hierarchy.
                    hit.collider.transform.root.SendMessage("Hit", damage);
                }

            }
            else  // если разрушения нет
            {
                if (hit.collider.attachedRigidbody != null)
                {
                    hit.collider.attachedRigidbody.gameObject.SendMessage("Hit", damage);
                    hit.collider.attachedRigidbody.AddForceAtPosition(20 * transform.forward, newPos, ForceMode.Impulse);
                }                
                else
                {
                    hit.collider.transform.root.SendMessage("Hit", damage);
                }
            }
            GameObject part = Instantiate(hitParticlePrefab, hit.point, Quaternion.identity);
            // Points the effect's forward axis along the surface normal.
            part.transform.LookAt(part.transform.position + hit.normal);
            boom = true;
        }

        transform.position = newPos;
        lastPos = newPos;
    }
}
