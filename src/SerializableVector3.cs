using System;

/// <summary>
/// Plain floats that serializers can store, where Unity's Vector3 is not marked serializable. The
/// implicit conversions let callers swap between the two freely.
/// </summary>
[Serializable]
public struct SerializableVector3
{
    /// <summary>
    /// x component
    /// </summary>
    public float x;

    /// <summary>
    /// y component
    /// </summary>
    public float y;

    /// <summary>
    /// z component
    /// </summary>
    public float z;

    /// <summary>
    /// Constructor
    /// </summary>
    public SerializableVector3(float rX, float rY, float rZ)
    {
        x = rX;
        y = rY;
        z = rZ;
    }

    /// <summary>
    /// Returns a string representation of the object
    /// </summary>
    public override string ToString()
    {
        // The text follows the current culture, so the decimal separator can vary between devices.
        return string.Format("[{0}, {1}, {2}]", x, y, z);
    }

    /// <summary>
    /// Automatic conversion from SerializableVector3 to Vector3
    /// </summary>
    public static implicit operator UnityEngine.Vector3(SerializableVector3 rValue)
    {
        // Copies the three components one to one; nothing is lost in either direction.
        return new UnityEngine.Vector3(rValue.x, rValue.y, rValue.z);
    }

    /// <summary>
    /// Automatic conversion from Vector3 to SerializableVector3
    /// </summary>
    public static implicit operator SerializableVector3(UnityEngine.Vector3 rValue)
    {
        return new SerializableVector3(rValue.x, rValue.y, rValue.z);
    }
}
