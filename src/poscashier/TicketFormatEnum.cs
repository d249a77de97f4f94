namespace poscashier
{
    /// <summary>
    /// 小票指令类型（格式）
    /// </summary>
    public enum TicketFormatEnum
    {
        /// <summary>
        /// 左对齐
        /// </summary>
        left = 1,
        /// <summary>
        /// 居中对齐
        /// </summary>
        center = 2,
        /// <summary>
        /// 右对齐
        /// </summary>
        right = 3,
        /// <summary>
        /// 内容
        /// </summary>
        txt = 4,
        /// <summary>
        /// 大字号
        /// </summary>
        big = 5,
        /// <summary>
        /// 小字号
        /// </summary>
        small = 6,
        /// <summary>
        /// 换行符
        /// </summary>
        br = 7,
        /// <summary>
        /// 分割线
        /// </summary>
        line = 8,
        /// <summary>
        /// 剪纸
        /// </summary>
        cut = 9,
        /// <summary>
        /// 图片
        /// </summary>
        img = 10,
        /// <summary>
        /// 中号
        /// </summary>
        medium = 11,
    }
}
