namespace PosCashier
{
    /// <summary>
    /// IC卡操作枚举
    /// </summary>
    public enum ICCardSwipingType
    {
        /// <summary>
        /// 发行卡时操作
        /// </summary>
        PublishCard = 0,

        /// <summary>
        /// 读卡操作
        /// </summary>
        ReadCard = 1,

        /// <summary>
        /// 卡损换卡操作
        /// </summary>
        ReInitCard = 2
    }
}
