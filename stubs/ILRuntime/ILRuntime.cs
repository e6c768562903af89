// Stand-in for ILRuntime (the script interpreter is not rebuilt): the AppDomain loads the script assembly
// with reflection, keeps registered delegates, convertors and CLR redirections, plus the stack types the
// redirection methods use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ILRuntime.Runtime.Enviorment
{
    using ILRuntime.CLR.Method;
    using ILRuntime.Runtime.Debugger;
    using ILRuntime.Runtime.Intepreter;
    using ILRuntime.Runtime.Stack;

    /// <summary>
    /// LoadAssembly loads the script bytes with Assembly.Load, so Instantiate returns an ordinary
    /// CLR object of the named type rather than an interpreted instance.
    /// RegisterCLRMethodRedirection and the delegate registrations only record their arguments.
    /// </summary>
    public unsafe delegate StackObject* CLRRedirectionDelegate(ILIntepreter intp, StackObject* esp, IList<object> mStack, CLRMethod method, bool isNewObj);

    public class AppDomain
    {
        readonly List<Assembly> assemblies = new List<Assembly>();

        public DelegateManager DelegateManager { get; } = new DelegateManager();
        public DebugService DebugService { get; } = new DebugService();
        public Dictionary<MethodBase, CLRRedirectionDelegate> RedirectMap { get; } = new Dictionary<MethodBase, CLRRedirectionDelegate>();

        public void LoadAssembly(Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            assemblies.Add(Assembly.Load(ms.ToArray()));
        }

        public T Instantiate<T>(string type, object[] args = null)
        {
            foreach (var a in assemblies)
            {
                var t = a.GetType(type);
                if (t != null)
                {
                    return (T)Activator.CreateInstance(t, args);
                }
            }
            return default(T);
        }

        public void RegisterCLRMethodRedirection(MethodBase mi, CLRRedirectionDelegate func)
        {
            if (mi != null)
            {
                RedirectMap[mi] = func;
            }
        }
    }

    public class DelegateManager
    {
        public List<Type> DelegateTypes { get; } = new List<Type>();
        public Dictionary<Type, Func<Delegate, Delegate>> Convertors { get; } = new Dictionary<Type, Func<Delegate, Delegate>>();

        void Add(Type t)
        {
            if (!DelegateTypes.Contains(t))
            {
                DelegateTypes.Add(t);
            }
        }

        public void RegisterMethodDelegate<T1>() { Add(typeof(Action<T1>)); }
        public void RegisterMethodDelegate<T1, T2>() { Add(typeof(Action<T1, T2>)); }
        public void RegisterMethodDelegate<T1, T2, T3>() { Add(typeof(Action<T1, T2, T3>)); }
        public void RegisterMethodDelegate<T1, T2, T3, T4>() { Add(typeof(Action<T1, T2, T3, T4>)); }
        public void RegisterFunctionDelegate<T1, T2, TResult>() { Add(typeof(Func<T1, T2, TResult>)); }

        public void RegisterDelegateConvertor<T>(Func<Delegate, Delegate> action)
        {
            Convertors[typeof(T)] = action;
        }

        public Delegate ConvertToDelegate(Type clrDelegateType, Delegate action)
        {
            if (!Convertors.TryGetValue(clrDelegateType, out var convert))
            {
                throw new KeyNotFoundException("No delegate convertor registered for " + clrDelegateType);
            }
            return convert(action);
        }
    }
}

namespace ILRuntime.Runtime.Stack
{
    using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

    public enum ObjectTypes
    {
        Null, Integer, Long, Float, Double, StackObjectReference, StaticFieldReference, Object, FieldReference, ArrayReference
    }

    public struct StackObject
    {
        public ObjectTypes ObjectType;
        public int Value;
        public int ValueLow;

        public static unsafe object ToObject(StackObject* esp, AppDomain appdomain, IList<object> mStack)
        {
            switch (esp->ObjectType)
            {
                case ObjectTypes.Integer: return esp->Value;
                case ObjectTypes.Long: return *(long*)&esp->Value;
                case ObjectTypes.Float: return *(float*)&esp->Value;
                case ObjectTypes.Double: return *(double*)&esp->Value;
                case ObjectTypes.Object: return mStack[esp->Value];
                default: return null;
            }
        }
    }
}

namespace ILRuntime.Runtime.Intepreter
{
    using ILRuntime.Runtime.Stack;
    using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

    public class ILIntepreter
    {
        public ILIntepreter(AppDomain domain)
        {
            AppDomain = domain;
        }

        public AppDomain AppDomain { get; }

        public static unsafe StackObject* Minus(StackObject* a, int b)
        {
            return a - b;
        }

        public unsafe void Free(StackObject* esp)
        {
            esp->ObjectType = ObjectTypes.Null;
        }

        public static unsafe StackObject* PushObject(StackObject* esp, IList<object> mStack, object obj)
        {
            esp->ObjectType = ObjectTypes.Object;
            esp->Value = mStack.Count;
            mStack.Add(obj);
            return esp + 1;
        }
    }
}

namespace ILRuntime.Runtime.Debugger
{
    public class DebugService
    {
        /// <summary>
        /// Returns the .NET stack trace of the caller, skipping this frame, rather than the
        /// interpreted script stack that ILRuntime reports. The interpreter argument is ignored.
        /// </summary>
        public string GetStackTrace(ILRuntime.Runtime.Intepreter.ILIntepreter intp)
        {
            return new System.Diagnostics.StackTrace(1, true).ToString();
        }
    }
}

namespace ILRuntime.CLR.Method
{
    public class CLRMethod
    {
    }
}

namespace ILRuntime.CLR.Utils
{
    public static class Extensions
    {
        public static object CheckCLRTypes(this Type pt, object obj)
        {
            if (!(obj is int i) || pt == typeof(int))
            {
                return obj;
            }
            if (pt.IsEnum)
            {
                return Enum.ToObject(pt, i);
            }
            switch (Type.GetTypeCode(pt))
            {
                case TypeCode.Boolean: return i != 0;
                case TypeCode.Char: return (char)i;
                case TypeCode.SByte: return (sbyte)i;
                case TypeCode.Byte: return (byte)i;
                case TypeCode.Int16: return (short)i;
                case TypeCode.UInt16: return (ushort)i;
                case TypeCode.UInt32: return (uint)i;
                default: return obj;
            }
        }
    }
}
