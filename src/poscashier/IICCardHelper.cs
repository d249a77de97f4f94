namespace PosCashier
{
    /// <summary>
    /// 读取IC卡卡号的事件
    /// </summary>
    /// <param name="cardID">卡号</param>
    public delegate void ICCardReadedHandler(string cardID);

    /// <summary>
    /// 读取IC卡时发生未安装驱动的事件
    /// </summary>
    /// <param name="msg"></param>
    public delegate void ICCardNoDriverHandler(string msg);
}
