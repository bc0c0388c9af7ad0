using UnityEngine;

/// <summary>
/// Jitters a transform around the position it had when the component was enabled, until
/// shakeDuration runs out.
/// </summary>
public class CameraShake : MonoBehaviour
{
    // How long the object should shake for.
    public float shakeDuration = 0f;

    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    /// <summary>
    /// Scales how fast shakeDuration counts down; 2 makes the shake end twice as soon.
    /// </summary>
    public float decreaseFactor = 1.0f;

    public Transform camTransform;

    private Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        // The rest position is captured here, so moving the camera while enabled is undone when
        // the shake stops.
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            // Each frame with no shake time pins the camera back to the rest position.
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
