// Stands in for ILRuntime (with its LitJson JsonMapper and protobuf-net PType hooks): an AppDomain that records each registration.
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Enviorment
{
    public unsafe delegate StackObject* CLRRedirectionDelegate(ILIntepreter intp, StackObject* esp, IList<object> mStack, CLRMethod method, bool isNewObj);

    public partial class AppDomain
    {
        public List<string> Registrations { get; } = new List<string>();

        public void RegisterCLRMethodRedirection(MethodBase mi, CLRRedirectionDelegate func)
        {
            if (mi == null) return;
            // Only the method's name is recorded; func is never called, so nothing is redirected
            // as it would be in ILRuntime.
            Registrations.Add(mi.DeclaringType.FullName + "." + mi.Name);
        }
    }
}

namespace ILRuntime.Runtime.Stack
{
    public enum ObjectTypes { Null, Integer, Object }

    public struct StackObject
    {
        public ObjectTypes ObjectType;
        public int Value;

        public static unsafe object ToObject(StackObject* esp, Enviorment.AppDomain appdomain, IList<object> mStack)
        {
            switch (esp->ObjectType)
            {
                case ObjectTypes.Integer: return esp->Value;
                case ObjectTypes.Object: return mStack[esp->Value];
                default: return null;
            }
        }
    }
}

namespace ILRuntime.Runtime.Intepreter
{
    public unsafe class ILIntepreter
    {
        public ILIntepreter(Enviorment.AppDomain domain) => AppDomain = domain;

        public Enviorment.AppDomain AppDomain { get; }

        public void Free(StackObject* esp) => esp->ObjectType = ObjectTypes.Null;

        public static StackObject* Minus(StackObject* a, int b) => a - b;

        public static StackObject* PushObject(StackObject* esp, IList<object> mStack, object obj)
        {
            if (obj == null)
            {
                esp->ObjectType = ObjectTypes.Null;
            }
            else
            {
                esp->ObjectType = ObjectTypes.Object;
                esp->Value = mStack.Count;
                mStack.Add(obj);
            }
            return esp + 1;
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
            if (obj == null) return null;
            if (pt.IsEnum) return Enum.ToObject(pt, obj);
            if (pt == typeof(bool) && obj is int i) return i == 1;
            return obj;
        }
    }
}

namespace LitJson
{
    public static class JsonMapper
    {
        /// <summary>
        /// Only the name is recorded; no LitJson redirections are registered.
        /// </summary>
        public static void RegisterILRuntimeCLRRedirection(ILRuntime.Runtime.Enviorment.AppDomain appdomain) =>
            appdomain.Registrations.Add("LitJson.JsonMapper");
    }
}

namespace ProtoBuf
{
    public static class PType
    {
        public static void RegisterILRuntimeCLRRedirection(ILRuntime.Runtime.Enviorment.AppDomain appdomain) =>
            appdomain.Registrations.Add("ProtoBuf.PType");
    }
}
