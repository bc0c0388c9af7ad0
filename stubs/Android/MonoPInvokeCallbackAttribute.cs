// Stand-in for Unity's AOT.MonoPInvokeCallbackAttribute (marks methods native code calls back under AOT; no
// effect here).
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
