/*
 * Pins the object upright at x and z zero, offsetFromBottom above y equal to minus Device.Height /
 * 2, and resets this every frame.
 */
using TeltaVio.Utilities;
using UnityEngine;

public class StaticCollisionPlane : MonoBehaviour
{
    public float offsetFromBottom;
    
    private Vector3 mPosition;

    private void Start()
    {
        mPosition = new Vector3(0f, offsetFromBottom - Device.Height / 2f, 0f);
    }
    
    private void Update()
    {
        transform.rotation = Quaternion.identity;
        transform.position = mPosition;
    }
}
