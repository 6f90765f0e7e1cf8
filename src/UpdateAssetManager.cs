// Keeps the hot-update Lua state; LoadAssetbundle frees it when it is disabled.
using SingleInstance;

public class UpdateAssetManager : SingleInstance<UpdateAssetManager>
{
    public object LuaEnv;

    public void DisposeLua()
    {
        (LuaEnv as System.IDisposable)?.Dispose();
        LuaEnv = null;
    }
}
