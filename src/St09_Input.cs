/// <summary>
/// ステージ09のダイヤル入力
/// </summary>
public class St09_Input : ToggleInputBase
{
}
