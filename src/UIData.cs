namespace ElbeMex
{
    /// <summary>
    /// UI数据类
    /// </summary>
    public class UIData
    { }
}
