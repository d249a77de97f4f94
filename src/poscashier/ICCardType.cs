namespace PosCashier
{
    /// <summary>
    /// IC卡类型枚举
    /// </summary>
    public enum ICCardType
    {
        /// <summary>
        /// 普通非加密读卡器
        /// </summary>
        Normal = -1,

        /// <summary>
        /// M1卡
        /// </summary>
        ICM1 = 0,

        /// <summary>
        /// IC卡(4442)-USB口
        /// </summary>
        IC4442_U = 1,

        /// <summary>
        /// IC卡(4442)-COM口
        /// </summary>
        IC4442 = 2
    }
}
