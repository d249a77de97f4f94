namespace poscashier
{
    /// <summary>
    /// 是否自动打印小票（Setting.IsPrint）
    /// </summary>
    public enum IsAutoPrintType
    {
        /// <summary>
        /// 不自动打印
        /// </summary>
        IsNotAutoPrint = 0,
    }
}
