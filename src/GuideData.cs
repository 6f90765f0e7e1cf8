/*
 * Holds one guide step read from an XML element. The constructor copies each attribute into a
 * private field once, and the read-only properties expose those values, so a GuideData never
 * changes after it is built.
 */
using System.Xml;
using UnityEngine;

public class GuideData
{
    #region Serializable Fields

    int _Index;
    public int Index { get { return _Index; } }

    int _NextId;
    public int NextId { get { return _NextId; } }

    //位置 left right center top down
    string _Position;
    public string Position { get { return _Position; } }

    //语言
    string _Language;
    public string Language { get { return _Language; } }

    int _HandX;
    public int HandX { get { return _HandX; } }

    int _HandY;
    public int HandY { get { return _HandY; } }

    int _OffsetX;
    public int OffsetX { get { return _OffsetX; } }

    int _OffsetY;
    public int OffsetY { get { return _OffsetY; } }

    int _RotationZ;
    public int RotationZ { get { return _RotationZ; } }

    int _ArrowX;
    public int ArrowX { get { return _ArrowX; } }

    int _ArrowY;
    public int ArrowY { get { return _ArrowY; } }

    #endregion Serializable Fields

    public GuideData(XmlElement xml)
    {
        // Each int.Parse throws if its attribute is missing or not an integer, so one bad element
        // stops the whole load.
        this._Index = int.Parse(xml.GetAttribute("Index"));
        // XML attribute names match case-sensitively, so this value comes only from an attribute
        // spelled Nextid.
        _NextId = int.Parse(xml.GetAttribute("Nextid"));
        _Position = xml.GetAttribute("Position");
        _Language = xml.GetAttribute("Language");
        _HandX = int.Parse(xml.GetAttribute("HandX"));
        _HandY = int.Parse(xml.GetAttribute("HandY"));
        _OffsetX = int.Parse(xml.GetAttribute("OffsetX"));
        _OffsetY = int.Parse(xml.GetAttribute("OffsetY"));
        _RotationZ = int.Parse(xml.GetAttribute("RotationZ"));
        _ArrowX = int.Parse(xml.GetAttribute("ArrowX"));
        _ArrowY = int.Parse(xml.GetAttribute("ArrowY"));
    }

}
