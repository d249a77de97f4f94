namespace poscashier
{
    /// <summary>
    /// Raised with the card id read from the reader.
    /// </summary>
    public delegate void ICCardReadedHandler(string cardID);
    /// <summary>
    /// Raised with a message when the reader driver is not available.
    /// </summary>
    public delegate void ICCardNoDriverHandler(string msg);
    /// <summary>
    /// Normal is -1, outside the 0–2 device kinds. Values are explicit, so renumbering would change
    /// any stored or exchanged number.
    /// </summary>
    public enum ICCardType
    {
        /// <summary>
        /// 普通卡号格式
        /// </summary>
        Normal = -1,

        /// <summary>
        /// M1卡
        /// </summary>
        ICM1 = 0,

        /// <summary>
        /// 4442卡（USB设备）
        /// </summary>
        IC4442_U = 1,

        /// <summary>
        /// 4442卡（非USB设备）
        /// </summary>
        IC4442 = 2,
    }

    /// <summary>
    /// The purpose of a card swipe. The numbers are explicit and should stay stable.
    /// </summary>
    public enum ICCardSwipingType
    {
        PublishCard = 0,
        ReadCard = 1,
        ReInitCard = 2,
    }


}
