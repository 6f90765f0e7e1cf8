/*
 * Holds one VIP gift bag entry, copying its id, class, item id, type and state from a
 * ClientVIPGiftBag. The values are exposed read-only and do not change after construction.
 */
using Library.Network.ClientPackets;
using Library.SystemModels;
using UnityEngine;

 public class VIPGiftData : MonoBehaviour
{
    int _Id;
    string _VIPClass;
    string _VIPItemId;
    int _Type;
    int _State;
    public int Id
    {
        get { return _Id;}
    }
    public string VIPClass
    {
        get
        {
            return _VIPClass;
        }
    }
    public string VIPItemId
    {
        get
        {
            return _VIPItemId;
        }
    }
    public int Type
    {
        get
        {
            return _Type;
        }
    }
    public int State
    {
        get
        {
            return _State;
        }
    }

    /// <summary>
    /// Each field is read from info, so a null argument throws.
    /// </summary>
    public VIPGiftData(ClientVIPGiftBag info)
    {
        _Id = info.Id;
        _VIPClass = info.VIPClass;
        _VIPItemId = info.VIPItemId;
          _Type = info.Type;
        _State = info.State;
    }

}
