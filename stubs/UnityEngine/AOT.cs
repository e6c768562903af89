// Stand-in for Unity's AOT.MonoPInvokeCallbackAttribute (marks native callbacks for IL2CPP; nothing to do under Mono).
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
