/// <summary>
/// Holds the game's shared enums: the tutorial steps in the order they are cleared, quest kinds,
/// popup icon names, screen ratios, languages, sounds and music tracks.
/// </summary>
public enum NoobStepName
{
    /// <summary>
    /// Tutorial steps are compared by order (popups test NoobStep &lt; Finish_WildReleaseBack), so
    /// the declaration order is the order of progress, and a new step must be placed where it
    /// occurs in that sequence.
    /// </summary>
    Unlock_1st_Place,
    Select_1st,
    Collect_20_Moeny,
    Add_5_Elephant,
    Close_Add_Mode,
    Unlock_2nd_Place,
    Select_2nd,
    Collect_1K_Money,
    Buy_Elephant_Auto,
    Close_ShopPage,
    Use_Bullhorn,
    Finish_Bullhorn,
    Unlock_4th_Place,
    Select_4th,
    Collect_100K_Money,
    Unlock_5th_Place,
    Select_5th,
    Buy_TimeSkip,
    Close_ShopPage_TimeSkip,
    Use_Monkey,
    Finish_Monkey,
    Do_Wild_Release,
    Finish_WildReleaseBack,
    Clear,
}

public class NoobProcess
{
    public const NoobStepName StartNormalEvent = NoobStepName.Close_Add_Mode;
}

public enum QuestType
{
    /// <summary>
    /// Release starts at 1, so the following members are 2 through 8, and a QuestType value of 0
    /// names no member.
    /// </summary>
    Release = 1,
    Unlock_Place,
    Animal_Count,
    Use_Tree,
    Use_Leaf,
    Use_Bullhorn,
    Use_Monkey,
    Use_Magazine,
}

public enum PopupPageCommonIconName
{
    Daimond,
    Magazine,
    Time,
    Seed,
    Money,
    Exp,
    MagazineHighClass,
    AllIcome,
    Warning,
}

public enum PopupPageYesNoIconName
{
    Seed,
}

public enum DPI
{
    DPI_4_3,
    DPI_16_10,
    DPI_16_9,
    DPI_18_9,
}

public enum Language
{
    EN,
    ZH_TW,
    ZH_CH,
    JP,
    RU,
}

public enum SoundName
{
    Button,
    Get,
    Fly,
    LevelUp,
    PuzzleFind,
    PuzzleGet,
    DailyGet,
    QuestFinish,
    NoobFinish,
    CarMove,
    CarHorn,
    ShopMoneyBuy,
    Drop,
}

public enum BGMName
{
    Common,
    Celebrate,
    WildRelease,
    Monkey,
}
