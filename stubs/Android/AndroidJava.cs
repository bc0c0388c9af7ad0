// Stand-in for Unity's UnityEngine.AndroidJavaObject/AndroidJavaClass (no Java VM here): each object is only the
// path it was reached by; a field or method returning an object gives an object named after that access, other
// results are the default, and each void call is printed, e.g. `[Android] <path>.vibrate(500)`.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string mName;

        public AndroidJavaObject(string className, params object[] args)
        {
            mName = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            return Result<T>(mName + "." + fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Result<T>(mName + "." + methodName + Arguments(args));
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[Android] " + mName + "." + methodName + Arguments(args));
        }

        static T Result<T>(string name)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);
        }

        static string Arguments(object[] args)
        {
            return "(" + string.Join(", ", Array.ConvertAll(args, arg =>
                arg is long[] pattern ? "[" + string.Join(", ", pattern) + "]" : Convert.ToString(arg))) + ")";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
