/// <summary>
/// マスクの切り抜きでフェードするもの
/// </summary>
public interface IFade
{
    float Range { get; }

    void UpdateMaskCutout(float range);
}
