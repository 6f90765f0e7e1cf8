using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 房间玩家
/// </summary>
public class RoomPlayer: MonoBehaviour
{
    /// <summary>
    /// 玩家名字
    /// </summary>
    public Text playerName;
}
