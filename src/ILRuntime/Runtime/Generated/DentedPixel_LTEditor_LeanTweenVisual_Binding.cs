/*
 * Lets interpreted code call two parameterless instance methods of LeanTweenVisual directly on the
 * CLR object. Register finds each method by reflection and maps it to a static handler. Each
 * handler reads the receiver from the top stack slot, turns it into the CLR object, frees that
 * slot, invokes the method and returns the freed slot as the new stack top.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using ILRuntime.CLR.Utils;

namespace ILRuntime.Runtime.Generated
{
    unsafe class DentedPixel_LTEditor_LeanTweenVisual_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly limits the lookup to methods declared on LeanTweenVisual itself, not
            // inherited ones.
            BindingFlags flag = System.Reflection.BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(DentedPixel.LTEditor.LeanTweenVisual);
            // An empty Type array selects the overload that takes no parameters.
            args = new Type[]{};
            method = type.GetMethod("buildAllTweensAgainNow", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, buildAllTweensAgainNow_0);
            args = new Type[]{};
            method = type.GetMethod("play", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, play_1);

        }

        static StackObject* buildAllTweensAgainNow_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The call returns nothing, so the result pointer is the receiver's own slot: with the
            // receiver at esp-1, the stack top after the call is esp-1 and nothing is pushed.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            DentedPixel.LTEditor.LeanTweenVisual instance_of_this_method = (DentedPixel.LTEditor.LeanTweenVisual)typeof(DentedPixel.LTEditor.LeanTweenVisual).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // The receiver is already held in a local, so the slot can be released before the
            // call.
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.buildAllTweensAgainNow();

            return __ret;
        }

        static StackObject* play_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // Same stack handling as buildAllTweensAgainNow_0: the receiver's slot becomes the new
            // top.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            DentedPixel.LTEditor.LeanTweenVisual instance_of_this_method = (DentedPixel.LTEditor.LeanTweenVisual)typeof(DentedPixel.LTEditor.LeanTweenVisual).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.play();

            return __ret;
        }



    }
}
