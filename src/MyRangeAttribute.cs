using System;

/// <summary>
/// インスペクタで値の範囲を指定する
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class MyRangeAttribute : Attribute
{
    public readonly float min;
    public readonly float max;

    /// <summary>
    /// Both bounds are stored as given; min is not checked against max.
    /// </summary>
    public MyRangeAttribute(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
