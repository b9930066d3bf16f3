/// <summary>
/// ステージ08のダイヤル入力
/// </summary>
public class St08_Input_01 : ToggleInputBase
{
}
