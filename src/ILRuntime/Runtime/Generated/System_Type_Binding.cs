/*
 * Lets interpreted script code call a fixed set of System.Type members and UnityEngine.Application
 * getters through dedicated static handlers. Each Register method looks up the CLR member by name
 * and exact parameter types, then maps it to a handler with
 * AppDomain.RegisterCLRMethodRedirection. Each handler reads its arguments from the interpreter
 * stack from the top down, so the last argument sits at __esp-1 and the instance or first argument
 * sits deepest. It frees each slot after reading it, calls the real member, and writes the result
 * into the deepest consumed slot. Object results go through PushObject, while bool and int results
 * are written straight into the slot as Integer.
 */
using ILRuntime.CLR.Utils;

namespace ILRuntime.Runtime.Generated
{
    /// <summary>
    /// Holds the redirection handlers for System.Type, one per registered member; the numeric
    /// suffix on each handler name only keeps overloads apart.
    /// </summary>
    class System_Type_Binding
    {
        /// <summary>
        /// Pairs each System.Type member with its handler. The args array given to each GetMethod
        /// call must match that member's parameter list exactly, or a different overload, or none,
        /// is found.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly restricts every lookup below to members declared on System.Type itself,
            // not inherited ones. Public, Static and Instance together let one flag set find both
            // the static operators and the instance getters.
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly;
            System.Reflection.MethodBase method;
            System.Type[] args;
            // Properties are found through their accessor methods, such as get_FullName, and an
            // empty args array selects the parameterless accessor.
            args = new System.Type[]{};
            method = typeof(System.Type).GetMethod("get_FullName", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_FullName_0);
            args = new System.Type[]{typeof(System.RuntimeTypeHandle)};
            method = typeof(System.Type).GetMethod("GetTypeFromHandle", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetTypeFromHandle_1);
            // Passing exactly one BindingFlags parameter picks GetMethods(BindingFlags) rather
            // than the parameterless GetMethods overload.
            args = new System.Type[]{typeof(System.Reflection.BindingFlags)};
            method = typeof(System.Type).GetMethod("GetMethods", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetMethods_2);
            args = new System.Type[]{};
            method = typeof(System.Type).GetMethod("get_BaseType", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_BaseType_3);
            // Operators are looked up as static methods named op_Inequality and op_Equality that
            // take two Type operands.
            args = new System.Type[]{typeof(System.Type), typeof(System.Type)};
            method = typeof(System.Type).GetMethod("op_Inequality", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, op_Inequality_4);
            args = new System.Type[]{typeof(System.Type), typeof(System.Type)};
            method = typeof(System.Type).GetMethod("op_Equality", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, op_Equality_5);
            args = new System.Type[]{};
            method = typeof(System.Type).GetMethod("get_Namespace", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Namespace_6);
            // Passing the (String, BindingFlags) signature selects that GetField overload, not the
            // single-string one.
            args = new System.Type[]{typeof(System.String), typeof(System.Reflection.BindingFlags)};
            method = typeof(System.Type).GetMethod("GetField", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetField_7);
        }


        /// <summary>
        /// Handles Type.FullName. The only stack input is the instance, so the result slot is
        /// __esp-1 and the stack height is unchanged after the call.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* get_FullName_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // __ret and ptr_of_this_method point at the same slot here; the instance must be read
            // out before that slot is overwritten by the result.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // StackObject.ToObject resolves the slot, using __mStack for reference values, and the
            // result passes through CheckCLRTypes before the cast.
            System.Type instance_of_this_method = (System.Type)typeof(System.Type).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // The slot is released only after its value has been copied into a local, so that
            // PushObject can reuse it for the return value.
            __intp.Free(ptr_of_this_method);

            // A null instance throws NullReferenceException here, in host code, not inside the
            // interpreter.
            var result_of_this_method = instance_of_this_method.FullName;

            // PushObject stores the string at __ret and returns the pointer just past it, which
            // becomes the caller's new stack top.
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handles the static Type.GetTypeFromHandle. Its one argument occupies the single slot
        /// that the result then replaces.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* GetTypeFromHandle_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The handle is a struct, so it arrives as an object from ToObject and is unboxed by
            // the cast.
            System.RuntimeTypeHandle handle = (System.RuntimeTypeHandle)typeof(System.RuntimeTypeHandle).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = System.Type.GetTypeFromHandle(handle);

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handles Type.GetMethods(BindingFlags) with two slots: the instance at __esp-2 and the
        /// flags at __esp-1. For example, for t.GetMethods(f) the stack holds [t, f]; the
        /// MethodInfo array replaces t, and the returned pointer is __esp-1.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* GetMethods_2(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);

            // Arguments are read from the top down, so the last parameter comes first and the
            // instance comes last.
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // BindingFlags is an enum, so its stored value is converted back to the enum type
            // before the reflection call.
            System.Reflection.BindingFlags bindingAttr = (System.Reflection.BindingFlags)typeof(System.Reflection.BindingFlags).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.Type instance_of_this_method = (System.Type)typeof(System.Type).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The returned array is pushed as a single object reference, not element by element.
            var result_of_this_method = instance_of_this_method.GetMethods(bindingAttr);

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handles Type.BaseType. The result is pushed into the instance's slot.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* get_BaseType_3(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Type instance_of_this_method = (System.Type)typeof(System.Type).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.BaseType;

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handles the != operator on two Types. The right operand t2 is on top of the stack at
        /// __esp-1 and the left operand t1 is beneath it.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* op_Inequality_4(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Type t2 = (System.Type)typeof(System.Type).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.Type t1 = (System.Type)typeof(System.Type).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // This uses System.Type's own operator, so the comparison follows host semantics for
            // the two Type objects.
            var result_of_this_method = t1 != t2;

            // A bool result is stored inline as an Integer slot, 1 or 0, instead of going through
            // __mStack. For example, typeof(int) != typeof(string) leaves Value 1.
            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method ? 1 : 0;
            // Two argument slots are consumed and one result slot is produced, so the stack
            // shrinks by one.
            return __ret + 1;
        }

        /// <summary>
        /// Handles the == operator with the same operand order and inline Integer result as
        /// op_Inequality_4.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* op_Equality_5(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Type t2 = (System.Type)typeof(System.Type).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.Type t1 = (System.Type)typeof(System.Type).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = t1 == t2;

            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method ? 1 : 0;
            return __ret + 1;
        }

        /// <summary>
        /// Handles Type.Namespace. The instance slot is replaced by the string result.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* get_Namespace_6(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Type instance_of_this_method = (System.Type)typeof(System.Type).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Namespace;

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handles Type.GetField(string, BindingFlags) with three slots: the instance at __esp-3,
        /// the name at __esp-2 and the flags at __esp-1. The result replaces the instance, so the
        /// stack shrinks by two.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* GetField_7(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Reflection.BindingFlags bindingAttr = (System.Reflection.BindingFlags)typeof(System.Reflection.BindingFlags).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            // The name is an object slot, so ToObject resolves it through __mStack.
            System.String name = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            System.Type instance_of_this_method = (System.Type)typeof(System.Type).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // Type.GetField returns null when no field matches the name and flags, and that null
            // is what gets pushed.
            var result_of_this_method = instance_of_this_method.GetField(name, bindingAttr);

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }
    }

    /// <summary>
    /// Holds the redirection handlers for four static UnityEngine.Application property getters,
    /// none of which takes arguments.
    /// </summary>
    class UnityEngine_Application_Binding
    {
        /// <summary>
        /// Each getter is found by its accessor name with an empty parameter list, using the same
        /// flag set as the System.Type registration.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly;
            System.Reflection.MethodBase method;
            System.Type[] args;
            args = new System.Type[]{};
            method = typeof(UnityEngine.Application).GetMethod("get_persistentDataPath", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_persistentDataPath_0);
            args = new System.Type[]{};
            method = typeof(UnityEngine.Application).GetMethod("get_isEditor", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_isEditor_1);
            args = new System.Type[]{};
            method = typeof(UnityEngine.Application).GetMethod("get_isPlaying", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_isPlaying_2);
            args = new System.Type[]{};
            method = typeof(UnityEngine.Application).GetMethod("get_targetFrameRate", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_targetFrameRate_3);
        }


        /// <summary>
        /// Handles Application.persistentDataPath. No slots are consumed, so Minus(__esp, 0) puts
        /// the result at the current top and the stack grows by one.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* get_persistentDataPath_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);

            // This reads the host engine's static property directly; no interpreter state is
            // involved.
            var result_of_this_method = UnityEngine.Application.persistentDataPath;

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handles Application.isEditor. The bool is written inline as Integer 1 or 0 in a new top
        /// slot.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* get_isEditor_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);

            var result_of_this_method = UnityEngine.Application.isEditor;

            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method ? 1 : 0;
            return __ret + 1;
        }

        /// <summary>
        /// Handles Application.isPlaying, using the same inline Integer encoding as get_isEditor_1.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* get_isPlaying_2(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);

            var result_of_this_method = UnityEngine.Application.isPlaying;

            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method ? 1 : 0;
            return __ret + 1;
        }

        /// <summary>
        /// Handles Application.targetFrameRate. The int is stored directly in Value with no 1/0
        /// mapping, so a frame rate of 60 is stored as Value 60.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* get_targetFrameRate_3(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);

            var result_of_this_method = UnityEngine.Application.targetFrameRate;

            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            // Returning __ret + 1 marks the newly written slot as occupied, which the pointer
            // arithmetic requires because nothing was popped first.
            return __ret + 1;
        }
    }
}
