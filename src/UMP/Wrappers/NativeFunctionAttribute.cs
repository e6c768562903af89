/*
 * Attaches one function name string to a delegate type, readable through FunctionName.
 */
using System;

namespace UMP.Wrappers
{
    /// <summary>
    /// AllowMultiple false gives each delegate at most one name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Delegate, AllowMultiple = false)]
    sealed class NativeFunctionAttribute : Attribute
    {
        public NativeFunctionAttribute(string functionName) { this.FunctionName = functionName; }
        public string FunctionName { get; private set; }
    }
}
