using UnityEngine;

/// <summary>
/// Wraps the lamp visuals: spark particles, animator triggers and the lamp transform.
/// </summary>
public class Lamp : MonoBehaviour
{
    [SerializeField]
    private Transform lampTransform;
    [SerializeField]
    private ParticleSystem spark;
    [SerializeField]
    private Animator lampAnimator;

    /// <summary>
    /// Включить лампу
    /// </summary>
    public void TurnOn()
    {
        spark.Play();
        // The trigger name must match a parameter in the lamp's Animator controller.
        lampAnimator.SetTrigger("Shine");
    }

    /// <summary>
    /// Выключить лампу
    /// </summary>
    public void TurnOff()
    {
        spark.Stop();
        lampAnimator.SetTrigger("StopShine");
    }

    /// <summary>
    /// Установить лампу в нужном месте
    /// </summary>
    public void SetLampPosition(Vector3 position, float angle)
    {
        lampTransform.position = position;    
        // Only the Z angle is applied, in local space, while the position is set in world space.
        lampTransform.localRotation = Quaternion.Euler(0, 0, angle);
    }
}
