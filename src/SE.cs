/// <summary>
/// 効果音
/// </summary>
public enum SE {
    PLAY,
    BOWLING_HIT,
    CLAP,
    OH,
    PO,
    POIN,
    SWIPE,
}
