// Stands in for xLua's generated bridge methods whose types live in the client or Library; with no patch loaded nothing reaches them.
using System.Collections.Generic;

public static class DelegatesGensBridge
{
    public static Library.MirClass __Gen_Delegate_Imp26(this XLua.DelegateBridge b, object p0) => throw new System.NotSupportedException("xLua: no patch loaded");
    public static Dictionary<int, List<TitleData>> __Gen_Delegate_Imp140(this XLua.DelegateBridge b, object p0) => throw new System.NotSupportedException("xLua: no patch loaded");
    public static TitleData __Gen_Delegate_Imp141(this XLua.DelegateBridge b, object p0) => throw new System.NotSupportedException("xLua: no patch loaded");
}
