/*
 * Holds a password and user name string that Newtonsoft.Json serializes under the keys password
 * and user_name. Both property accessors and the constructor first read a static XLua delegate
 * bridge and hand the call to it when one is assigned, falling back to the plain C# behaviour
 * otherwise.
 */
using Newtonsoft.Json;
using UnityEngine;

public class PhoneData
{
    private string password;
    private string userName;

    [Newtonsoft.Json.JsonProperty("password")]
    public string Password
    {
        set
        {
            // Reading the static bridge into a local means the null check and the call use the
            // same reference.
            var _dlg0 = __Hotfix0_set_Password;
            if (_dlg0 != null)
            {
                _dlg0.__Gen_Delegate_Imp20(this, value);
                return;
            }
            // This is reached only when no bridge is set, so a bridged setter leaves the backing
            // field untouched.
            password = value;
            return;
        }
        get
        {
            var _dlg0 = __Hotfix0_get_Password;
            if (_dlg0 != null)
            {
                return _dlg0.__Gen_Delegate_Imp28(this);
            }
            
            return password;
        }
    }
    /// <summary>
    /// These are static, so assigning one redirects that accessor for every instance.
    /// </summary>
    private static XLua.DelegateBridge __Hotfix0_set_Password;
    private static XLua.DelegateBridge __Hotfix0_get_Password;

    [Newtonsoft.Json.JsonProperty("user_name")]
    public string UserName
    {
        set
        {
            var _dlg0 = __Hotfix0_set_UserName;
            if (_dlg0 != null)
            {
                _dlg0.__Gen_Delegate_Imp20(this, value);
                return;
            }
            userName = value;
            return;
        }
        get
        {
            var _dlg0 = __Hotfix0_get_UserName;
            if (_dlg0 != null)
            {
                return _dlg0.__Gen_Delegate_Imp28(this);
            }
            
            return userName;
        }
    }
    private static XLua.DelegateBridge __Hotfix0_set_UserName;
    private static XLua.DelegateBridge __Hotfix0_get_UserName;

    public  PhoneData()
    {
        var _dlg0 = _c__Hotfix0_ctor;
        if (_dlg0 != null)
        {
            // When the bridge runs, the constructor returns at once. Otherwise both fields stay
            // null until set.
            _dlg0.__Gen_Delegate_Imp16(this);
            return;
        }
        
        return;
    }
    private static XLua.DelegateBridge _c__Hotfix0_ctor;
}
