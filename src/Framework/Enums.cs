/// <summary>
/// Declares the game's mode, status and type enums and the sprite names in SymbolType; the enum
/// values take only their default order.
/// </summary>
public enum EGameType { None, Fruit, Race, Endless }

public enum ERaceHeadStatue { None, Show, Move, Stop, Destroy }

public enum EGlobalResetDayInfo { DayCollectGreatStart }

public enum EGameBeginStatus { None, Intro, Count3, Count2, Count1, Go, Over }

public enum EToyType { ADType, AwardType }

public static class EnumDataDef
{
    public enum TipType { Confirm }
}

/// <summary>
/// Sprite names under Image/CM/CMGamePanel/.
/// </summary>
public static class SymbolType
{
    public const string OverTake = "OverTake";
    public const string PerfactStart = "PerfactStart";
    public const string FruitMaster = "FruitMaster";
}
