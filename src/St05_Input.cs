/// <summary>
/// ステージ05のテンキー入力
/// </summary>
public class St05_Input : TenKeyInputBase
{
}
