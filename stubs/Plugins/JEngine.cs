// Stands in for JEngine (JEngine.Core Log, JEngine.Helper registration helpers for an ILRuntime AppDomain).
using UnityEngine;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace JEngine.Core
{
    public static class Log
    {
        public static void Print(string s) => Debug.Log(s);
    }
}

namespace JEngine.Helper
{
    public static class RegisterCrossBindingAdaptorHelper
    {
        /// <summary>
        /// Each helper here only adds its own class name to Registrations, whereas the JEngine
        /// helpers register adaptors, delegates and converters on the domain.
        /// </summary>
        public static void HelperRegister(AppDomain appdomain) => appdomain.Registrations.Add(nameof(RegisterCrossBindingAdaptorHelper));
    }

    public static class RegisterCLRMethodRedirectionHelper
    {
        public static void HelperRegister(AppDomain appdomain) => appdomain.Registrations.Add(nameof(RegisterCLRMethodRedirectionHelper));
    }

    public static class RegisterMethodDelegateHelper
    {
        public static void HelperRegister(AppDomain appdomain) => appdomain.Registrations.Add(nameof(RegisterMethodDelegateHelper));
    }

    public static class RegisterFunctionDelegateHelper
    {
        public static void HelperRegister(AppDomain appdomain) => appdomain.Registrations.Add(nameof(RegisterFunctionDelegateHelper));
    }

    public static class RegisterDelegateConvertorHelper
    {
        public static void HelperRegister(AppDomain appdomain) => appdomain.Registrations.Add(nameof(RegisterDelegateConvertorHelper));
    }

    public static class RegisterLitJsonHelper
    {
        public static void HelperRegister(AppDomain appdomain) => appdomain.Registrations.Add(nameof(RegisterLitJsonHelper));
    }

    public static class RegisterValueTypeBinderHelper
    {
        public static void HelperRegister(AppDomain appdomain) => appdomain.Registrations.Add(nameof(RegisterValueTypeBinderHelper));
    }
}
