/// <summary>
/// ステージ07の旗の入力
/// </summary>
public class St07_Input : St02_Input_01
{
}
