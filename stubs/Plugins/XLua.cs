// Stands in for xLua: the Hotfix attribute and the DelegateBridge that injected hotfix hooks call (no patch is ever loaded).
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class HotfixAttribute : Attribute
    {
    }

    public partial class DelegateBridge
    {
        static Exception NoPatch() => new NotSupportedException("xLua: no patch loaded");

        /// <summary>
        /// Every bridge call throws NotSupportedException here, while xLua would run the loaded Lua
        /// patch function.
        /// </summary>
        public void __Gen_Delegate_Imp16(object p0) => throw NoPatch();
        public void __Gen_Delegate_Imp20(object p0, object p1) => throw NoPatch();
        public void __Gen_Delegate_Imp27(object p0, object p1) => throw NoPatch();
        public string __Gen_Delegate_Imp28(object p0) => throw NoPatch();
        public void __Gen_Delegate_Imp46(object p0, int p1) => throw NoPatch();
        public void __Gen_Delegate_Imp103(object p0, int p1, object p2) => throw NoPatch();
        public int __Gen_Delegate_Imp125(object p0, int p1) => throw NoPatch();
        public void __Gen_Delegate_Imp142(object p0, string p1, string p2, int p3, object p4, int p5, string p6) => throw NoPatch();
    }
}
