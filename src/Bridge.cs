using System.Collections.Generic;

/// <summary>
/// Hands a value from one scene to the next. A value is received once: ReceivedFrom removes it, and
/// returns null when nothing was handed over, so `is T` fails even for a struct.
/// </summary>
public static class Bridge<T>
{
    private static Dictionary<Transition, T> mValues = new Dictionary<Transition, T>();

    public static void TransferTo(Transition transition, T value)
    {
        mValues[transition] = value;
    }

    public static object ReceivedFrom(Transition transition)
    {
        T value;
        if (!mValues.TryGetValue(transition, out value))
        {
            return null;
        }

        mValues.Remove(transition);
        return value;
    }
}
