// Small global types the first-commit scripts share: enums of the forge and fly-shoe panels, the alt-account entry.
public enum XFShoesType
{
    Task,
    CrossMap,
    NotCrossMap,
    AutoAttack,
}

public enum ForgeType
{
    Intensify,
    Baptize,
    Compount,
    Inlay,
    RecostBtn,
    Synthesis,
}

public enum GemInlayStep
{
    ClickEquip,
    ClickHole,
    ClickGem,
}

public enum UnderLineType
{
    Bottom,
    Center,
}

public class TrumpetList
{
    public string Uid;
    public string UserName;
}

public enum SelectDrug
{
    None,
    BloodDrug,
    BlueMedicine,
    ReturnCity,
}
