/// <summary>
/// Lists dialogue speakers plus markers for ended and unset; the default value is End.
/// </summary>
public enum SelectCharacter
{
    End,        // 台詞が終了している
    System,
    Unknown,    // 未設定

    Shasyou,
    Kasa,
    Smaho,
    Neko01,
    Neko02,
    Orgel,
}
