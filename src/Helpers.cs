using System.Collections.Generic;
using SingleInstance;
using UnityEngine;


public class Helpers : SingleInstance<Helpers>
{
    #region 属性
    bool isStartGame;       //是否开始了游戏
    bool isLoadOver;       //是否已经载入
    public bool IsStartGame
    {
        get
        {
            return isStartGame;
        }

        set
        {
            isStartGame = value;
        }
    }
    public bool IsLoadOver
    {
        get
        {
            return isLoadOver;
        }

        set
        {
            isLoadOver = value;
        }
    }

    private Library.MirGender userGender;
    private Library.MirClass userClass;
    public Library.MirGender UserGender
    {
        get
        {
            return userGender;
        }

        set
        {
            userGender = value;
        }
    }
    public Library.MirClass UserClass
    {
        get
        {
            return userClass;
        }

        set
        {
            userClass = value;
        }
    }
    #endregion
    public List<int> MonImg = new List<int>()
    {
        212,//封魔谷-僵尸
        197,//封魔谷-白野猪
        211,//封魔谷-彪悍野猪
        213,//封魔谷-血野猪

        11,//通用-牛

        55,//稻草人
        5,//钉耙猫
        26,//沃玛战士
        100,//骷髅弓箭手
        114,//火焰教主
        115,//噬脑虫
        116,//蛊惑仔
        117,//超级噬脑虫
        118,//血钉耙猫
        123,//骷髅战士
        124,//骷髅精灵
        127,//骷髅勇士
        150 ,//炎魔
        151,//魔王蝎子
        152,//邪恶钳虫
        153,//黑暗战士
        167,//刺蛇
        169,//沃玛勇士
        179,//骷髅骑兵
        188,//毒蜘蛛
        189,//巨型蠕虫
        197,//白野猪
        201,//沃玛教主
        210,//虹魔教主
        211,//彪悍野猪
        212,//僵尸
        213,//血野猪
        220,//变异骷髅
        221,//狼蛛
        222,//巨牙蛮蜂
        223,//双弯刀骷髅
        224,//狂战士
        225,//邪恶鬼兵
        226,//邪恶军士
        227,//黑暗禁卫
        228,//奔行沃玛
        229,//沃玛卫士
        236,//封魔-异端
        240,//封魔-复活骑士
        241,//封魔-凿天弓手
        242,//封魔-噬魂魔狼
        244,//封魔-邪灵魔修
        245,//封魔-邪灵魔将
        246,//封魔-魔修王
        247,//封魔-斗战魔王
        251,//封魔王-豪雷
        252,//封魔王-鬼傀
        253,//封魔王-屠炎元
        257,//木系-杀戮树(终)
        260,//封魔-惑心
        261,//封魔-崇国魔将
        262,//封魔-邪灵魔将
        263,//封魔-魔修王
        264,//封魔-斗战魔王
        266,//封魔-斗武魔王
        300,//封魔-尸香狂虫
        302,//封魔-赤甲蜘蛛
        304,//封魔-血蜂兵
        306,//封魔-王蛤
        308,//封魔-沃玛教主
        310,//封魔-肉莲
        311,//封魔-虹魔教主
        313,//封魔-魔灵
        330,//封魔-怨魔战士
        331,//封魔-僵尸
        332,//封魔-蜘蛛
        333,//封魔-骷髅
        334,//封魔-邪灵
        335,//封魔-僵尸野猪
        336,//封魔-蜘蛛
        337,//封魔-黑暗战士
        338,//封魔-噬魂魔狼
        339,//封魔-邪灵魔将
        347,//木系-凌印
        348,//木系-千力葫模
        352,//木系-相柳
        353,//木系-蝎炎
        354,//木系-杀戮树(初)
        355,//木系-杀戮树(中)
        357,//木系-吸血树
        360,//封魔-魔宫铁卫
        361,//封魔-魔宫铁卫
        362,//封魔-魔宫铁卫
        363,//封魔-魔宫铁卫
        364,//封魔-魔宫铁卫
        365,//封魔-魔宫铁卫
        366,//封魔-魔宫铁卫
        367,//封魔-魔宫铁卫
        368,//封魔-魔宫铁卫
        369,//封魔-魔宫铁卫
        370,//祈愿卡1
        371,//祈愿卡2
        372,//祈愿卡3
        373,//祈愿卡4
        374,//祈愿卡5
        375,//祈愿卡6
        376,//祈愿卡7
        378,//封魔王-烛龙
        390,//blank-29
        391,//blank-30
        392,//blank-31
        393,//blank-32
        394,//blank-33
        395,//blank-34
        396,//blank-35
        397,//blank-36
        398,//blank-37
        399,//blank-38
        400,//blank-39
        401,//blank-40
        402,//blank-41
        403,//blank-42
        404,//blank-43
        410,//魔龙-幻象异兽
        411,//魔龙-猓啷
        414,//魔龙-八卦蛇
        415,//魔龙-魔龙
        416,//魔龙-魔龙
        417,//魔龙-魔龙
        419,//魔龙-冥思使

        490,//光影
        530,//封魔王-虚眼，
        531,//封魔王-虚影，
        532,//封魔王-朱厌
        533,//封魔王-骸摩尊
        534,//封魔王-思无极
        535,//封魔王-鸡冠蛇
        536,//封魔王-螣蛇
        537,//封魔王-九尾赤霄
        538,//封魔王-混沌魔王
    };
    #region 函数
    #region 静态函数
    /// <summary>
    /// 根据需要生成指定数量的对象
    /// </summary>
    /// <typeparam name="T">类型</typeparam>
    /// <param name="list">传入的队列</param>
    /// <param name="needCount">需要的数量</param>
    /// <param name="deleteExcess">是否删除多余的(建议不删除方便复用)</param>
    public static void Constitute<T>(ref List<T> list, int needCount, bool deleteExcess = true) where T : MonoBehaviour
    {
        if (list != null && list.Count > 0)
        {
            int result = needCount - list.Count;
            if (result > 0)//构造出的数量不够，复制
            {
                for (int i = 0; i < result; i++)
                {
                    var clone = GameObject.Instantiate(list[0].gameObject);
                    if (clone != null)
                    {
                        clone.name = DeleteClone(clone.name);
                        clone.transform.parent = list[0].transform.parent;
                        clone.transform.localPosition = Vector3.zero;
                        clone.transform.localScale = Vector3.one;
                        var cloneScript = clone.GetComponent<T>();
                        if (cloneScript != null)
                        {
                            list.Add(cloneScript);
                        }
                    }
                }
            }
            else//构造出的数量超出，从集合中删除
            {
                if (deleteExcess && result < 0)
                {
                    for (int i = 0; i < Mathf.Abs(result); i++)
                    {
                        if (list.Count > 1)
                        {
                            var cloneScript = list[list.Count - 1];
                            if (cloneScript.gameObject != null)
                                cloneScript.gameObject.SetActive(false);
                            GameObject.Destroy(cloneScript.gameObject);
                            list.Remove(cloneScript);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 去掉名称中的(Clone)
    /// </summary>
    /// <param name="s">要处理的名称</param>
    public static string DeleteClone(string s)
    {
        if (!string.IsNullOrEmpty(s))
        {
            return s.Replace("(Clone)", "");
        }
        return string.Empty;
    }
    #endregion
    /// <summary>
    /// 获取称号类型
    /// </summary>
    public string GetTitleTypeString(int type)
    {
        string typeString = string.Empty;
        switch (type)
        {
            case 1:
                typeString = "声望称号";
                break;
            case 2:
                typeString = "VIP称号";
                break;
            case 3:
                typeString = "专属称号";
                break;
            case 4:
                typeString = "修炼塔称号";
                break;
            case 5:
                typeString = "Boss称号";
                break;
            case 6:
                typeString = "热血沙城";
                break;
            case 7:
                typeString = "指导员";
                break;
        }
        return typeString;
    }

    /// <summary>
    /// 获取副本类型
    /// </summary>
    public string GetDungeonTypeString(int type)
    {
        string typeString = string.Empty;
        switch (type)
        {
            case 1:
                typeString = "日常副本";
                break;
            case 2:
                typeString = "BOSS之家";
                break;
        }
        return typeString;
    }

    /// <summary>
    /// 颜色转换 d转u
    /// </summary>
    public Color ColorTurn(Library.MyDrawing.Color color)
    {
        if (color == null)
            return Color.white;
        return new Color((float)color.R / 255, (float)color.G / 255, (float)color.B / 255, (float)color.A / 255);
    }

    /// <summary>
    /// 颜色转换 u转d
    /// </summary>
    public Library.MyDrawing.Color ColorTurn(Color color)
    {
        return new Library.MyDrawing.Color((int)(color.a * 255), (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255));
    }

    public Library.MyDrawing.Point PointTurn(Vector2Int vector2)
    {
        return new Library.MyDrawing.Point(vector2.x, vector2.y);
    }

    public Vector2Int PointTurn(Library.MyDrawing.Point point)
    {
        return new Vector2Int(point.X, point.Y);
    }

    public double CalculationRange(Vector2Int CurrPoint, Vector2Int TargetPoint)
    {
        return System.Math.Sqrt((CurrPoint.x - TargetPoint.x) * (CurrPoint.x - TargetPoint.x) + (CurrPoint.y - TargetPoint.y) * (CurrPoint.y - TargetPoint.y));
    }
    /// <summary>
	/// 解析物品名称Id拿到详细
	/// </summary>
	/// <param name="ItemId">字符串</param>
	/// <param name="SymbolOne">解析规则【符号】</param>
	public System.Collections.Generic.Dictionary<int,int> GetItem(string ItemId, string SymbolOne, string SymbolTwo)
	{
		string[] _GoodsList = ItemId.Split(SymbolOne);
		System.Collections.Generic.Dictionary<int, int> dic = new System.Collections.Generic.Dictionary<int, int>();
		for (int i = 0; i < _GoodsList.Length; i++)
		{
			if (!string.IsNullOrEmpty(_GoodsList[i]))
			{
				dic.Add(int.Parse(_GoodsList[i].Split(SymbolTwo)[0]), int.Parse(_GoodsList[i].Split(SymbolTwo)[1]));
			}
		}
		return dic;
	}
    /// <summary>
	/// 解析物品名称Id拿到详细
	/// </summary>
	/// <param name="ItemId">字符串</param>
	/// <param name="SymbolOne">解析规则【符号】</param>
	public System.Collections.Generic.Dictionary<string, int> GetWeapon(string ItemId, string SymbolOne, string SymbolTwo)
	{
		string[] _GoodsList = ItemId.Split(SymbolOne);
		System.Collections.Generic.Dictionary<string, int> dic = new System.Collections.Generic.Dictionary<string,int>();
		for (int i = 0; i < _GoodsList.Length; i++)
		{
            
			if (!string.IsNullOrEmpty(_GoodsList[i]))
			{
				dic.Add(_GoodsList[i].Split(SymbolTwo)[0], int.Parse(_GoodsList[i].Split(SymbolTwo)[1]));
			}
		}
		return dic;
    }

    #endregion
}
