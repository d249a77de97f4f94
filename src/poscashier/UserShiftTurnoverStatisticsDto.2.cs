using System.Collections.Generic;

namespace PosCashier
{
    /// <summary>
    /// 用户交班统计
    /// </summary>
    public class UserShiftTurnoverStatisticsDto : PerformanceStatisticsDto
    {
        /// <summary>
        /// 门店名称
        /// </summary>
        public string ShopName { get; set; }

        /// <summary>
        /// 店长名称
        /// </summary>
        public string MasterName { get; set; }

        /// <summary>
        /// 统计时间
        /// </summary>
        public long StatisticalTime { get; set; }

        /// <summary>
        /// 交班时间
        /// </summary>
        public long TurnOverTime { get; set; }

        /// <summary>
        /// 开卡数量明细
        /// </summary>
        public List<OpenCardDetail> OpenCardDetail { get; set; }

        /// <summary>
        /// 消费单数
        /// </summary>
        public int ConsumeCount { get; set; }

        /// <summary>
        /// 会员消费单数
        /// </summary>
        public int MemberConsumeNum { get; set; }

        /// <summary>
        /// 散客消费单数
        /// </summary>
        public int SankeConsumeNum { get; set; }

        /// <summary>
        /// 会员充值单数
        /// </summary>
        public int MemberTopUpCount { get; set; }

        /// <summary>
        /// 会员续费单数
        /// </summary>
        public int MemberRechargeCount { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
