/*
 * Hosts the Notice prefab inside a fixed, semi-transparent 604 by 436 window titled 公告. Awake
 * creates the prefab under the window and keeps its Notice component in notice, and Dispose
 * destroys that prefab instance.
 */
using Client.Controls;
using Client.UserModels;
using Library;
using UnityEngine;

public class NoticeDialog : DXWindow
{
    public Notice notice;

    #region 类型
    public override WindowType Type
    {
        get
        {
            return WindowType.None;
        }
    }
    #endregion

    #region CustomSize
    public override bool CustomSize
    {
        get
        {
            return false;
        }
    }

    #endregion

    #region 自动显示
    public override bool AutomaticVisiblity
    {
        get
        {
            return true;
        }
    }


    #endregion

    #region 唤醒
    protected override void Awake()
    {
        base.Awake();

        gameObject.name = "NoticeDialog";

        //基本设置
        TitleLabel.Text = "公告";
        Opacity = 0.7f;
        BackColour = new Color(0.0627451f, 0.03137255f, 0.03137255f);
        ForeColour = new Color(0.0627451f, 0.03137255f, 0.03137255f);
        Movable = false;
        DrawTexture = true;
            Size = new UnityEngine.Vector2Int(604, 436);
            IsControl = false;
        // The instance is parented to this window. Setting localPosition afterwards overrides the
        // world position that SetParent keeps by default.
        GameObject NoticePrefab = UnityEngine.GameObject.Instantiate(Resources.Load("Prefabs/Notice")as GameObject);
        NoticePrefab.transform.SetParent(transform);
        NoticePrefab.transform.localPosition = new Vector3(2, -33, 0);
        // GetComponent searches only the instance's root, so Notice must sit on the prefab's root
        // object.
        notice = NoticePrefab.GetComponent<Notice>();
    }

    #endregion
    #region 销毁
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            if (notice != null)
            {
                // Destroying notice.gameObject removes the whole prefab instance together with its
                // children.
                UnityEngine.Object.Destroy(notice.gameObject);
                notice = null;
            }          
        }
    }

    #endregion



}
