/// <summary>
/// キャラクターの表示位置
/// </summary>
public enum SelectSituation
{
    /// <summary>
    /// Listed first, so it is the default for an unset situation field.
    /// </summary>
    None,
    Single_Left,
    Single_Right,
    Single_Center,
    Multi_Left,
    Multi_Right,
    Multi_Center,
    TextOnly,
}
