/*
 * Prepares an ILRuntime AppDomain before hot-update code runs. It first registers cross-binding
 * adaptors, CLR method redirections, delegates, and LitJson and value-type binders. It then adds
 * the protobuf-net and LitJson redirections and finally applies any generated CLR bindings.
 */
using System;
using System.Reflection;
using ILRuntime.Runtime.Enviorment;
using JEngine.Helper;
using LitJson;
using ProtoBuf;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;


public static class LoadILRuntime
{

    public static void InitializeILRuntime(AppDomain appdomain)
    {
        RegisterCrossBindingAdaptorHelper.HelperRegister(appdomain);
        RegisterCLRMethodRedirectionHelper.HelperRegister(appdomain);
        RegisterMethodDelegateHelper.HelperRegister(appdomain);
        RegisterFunctionDelegateHelper.HelperRegister(appdomain);
        RegisterDelegateConvertorHelper.HelperRegister(appdomain);
        RegisterLitJsonHelper.HelperRegister(appdomain);
        RegisterValueTypeBinderHelper.HelperRegister(appdomain);


        PType.RegisterILRuntimeCLRRedirection(appdomain);
        JsonMapper.RegisterILRuntimeCLRRedirection(appdomain);

        // Type.GetType without an assembly name searches only the calling assembly and mscorlib;
        // if the generated bindings are absent it returns null and this step is skipped.
        Type generatedBindType = Type.GetType("ILRuntime.Runtime.Generated.CLRBindings");
        if (generatedBindType != null)
        {
            MethodInfo initalizeMethodInfo = generatedBindType.GetMethod("Initialize");
            initalizeMethodInfo?.Invoke(null, new object[] { appdomain });
        }
    }
}
