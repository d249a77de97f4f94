using System.Collections.Generic;
using DSkin.Controls;
using System.Drawing;
using System.Drawing.Printing;

namespace poscashier
{
  #region 班结交班数据接口
  /// <summary>
  /// Money fields are in yuan with two decimals; the totals are meant to satisfy OrderActualAmount
  /// = OrderTotalAmount - OrderDiscountAmount and TotalInCome = OrderTotalAmount -
  /// OrderDiscountAmount - OrderRefundAmount. For example 100.00 total, 5.00 discount and 10.00
  /// refund give actual 95.00 and income 85.00. These are only stated in comments; no code here
  /// enforces them.
  /// </summary>
  public class GMUserShiftTurnoverStatisticsDto
  {
    /// <summary>
    /// 交接班ID
    /// </summary>
    public string ID { get; set; }

    /// <summary>
    /// 站点ID
    /// </summary>
    public string ShopID { get; set; }

    /// <summary>
    /// 站点名称
    /// </summary>
    public string ShopName { get; set; }

    /// <summary>
    /// 站长姓名
    /// </summary>
    public string MasterName { get; set; }

    /// <summary>
    /// 操作人账号
    /// </summary>
    public string OperatorUid { get; set; }

    /// <summary>
    /// 统计时间
    /// </summary>
    public long StatisticalTime { get; set; }

    /// <summary>
    /// 交接班人类型【0：员工，1：管理员】
    /// </summary>
    public int ShiftTurnOverType { get; set; }
    /// <summary>
    /// 交接班总营业额(元,保留两位小数)
    /// </summary>
    public decimal OrderTotalAmount { get; set; }

    /// <summary>
    /// 交接班总优惠金额(元,保留两位小数)
    /// </summary>
    public decimal OrderDiscountAmount { get; set; }

    /// <summary>
    /// 交接班总退款金额(元,保留两位小数)
    /// </summary>
    public decimal OrderRefundAmount { get; set; }

    /// <summary>
    /// 订单实付款(元,保留两位小数)//【OrderTotalAmount-OrderDiscountAmount】
    /// </summary>
    public decimal OrderActualAmount { get; set; }

    /// <summary>
    /// 计算总收入(总营业额-优惠金额-退款金额)
    /// </summary>
    public decimal TotalInCome { get; set; }
    /// <summary>
    /// 营业额统计【支付方式】
    /// 全部营业额统计：【现金、微信、支付宝】（需要脱离支付方式来做统计【会员余额、积分】）
    /// 油品销售统计：油品（汽油、柴油、天然气）的 支付宝、微信、现金。
    /// （不包含会员余额和积分）
    /// </summary>
    public List<ConsumeTypeDetailDto> OrderAmountStatistics { get; set; }

    /// <summary>
    /// 优惠统计【会员折扣优惠、会员赠送优惠、积分抵用、代金券抵用、优惠券抵用】
    /// 油品优惠统计：优惠许油枪总数量、油枪总金额、每个油品的优惠金额和数量
    /// </summary>
    public List<ConsumeTypeDetailDto> PreferentialStatistics { get; set; }

    /// <summary>
    /// 退款金额统计【现金、微信、支付宝、会员余额】
    /// </summary>
    public List<ConsumeTypeDetailDto> RefundAmountStatistics { get; set; }

    /// <summary>
    /// 会员充值统计(现金、微信、支付宝)
    /// </summary>
    public List<ConsumeTypeDetailDto> MemberTopUpStatistics { get; set; }

    /// <summary>
    /// 会员充值账户统计
    /// </summary>
    public TopUpAccountStatisticsDto MemberTopUpAccountStatistics { get; set; }

    /// <summary>
    /// 会员充值次数统计
    /// </summary>
    public List<ConsumeTypeDetailDto> MemberRechargeCountStatistics { get; set; }

    /// <summary>
    /// 油品销售统计(别名：交接班-加油消费详情统计)(汽油(98汽油)、柴油)
    /// </summary>
    public List<ConsumeTypeDetailDto> OilStatistics { get; set; }

    /// <summary>
    /// 油枪信息统计(别名：交接班-加油枪数据统计)
    /// </summary>
    public List<ConsumeTypeDetailDto> OilGunStatistics { get; set; }

    /// <summary>
    /// 油枪员统计
    /// </summary>
    public List<ConsumeTypeDetailDto> OperatorStatistics { get; set; }

    /// <summary>
    /// 汇总统计
    /// </summary>
    public List<ConsumeTypeDetailDto> SummaryStatistics { get; set; }

    /// <summary>
    /// 会员余额统计
    /// </summary>
    public MemberMoneyDetailDto MemberMoneyStatistics { get; set; }

    /// <summary>
    /// 会员积分统计
    /// </summary>
    public MemberPointDetailDto MemberPointStatistics { get; set; }

    /// <summary>
    /// 员工开卡数
    /// </summary>
    public int OpenCardNum { get; set; }

    /// <summary>
    /// 会员售卡统计数据集
    /// </summary>
    public List<ConsumeTypeDetailDto> SaleCardStatistics { get; set; }

    /// <summary>
    /// 会员延期统计数据集
    /// </summary>
    public List<ConsumeTypeDetailDto> MemberDelayStatistics { get; set; }

    /// <summary>
    /// 邮费总金额
    /// </summary>
    public decimal PostageTotalAmount { get; set; }

    /// <summary>
    /// 交接班时间
    /// </summary>
    public long TurnOverTime { get; set; }

    /// <summary>
    /// 交班参数
    /// </summary>
    public SysShiftTurnOverParamDto SysShiftTurnOverParam { get; set; }

    /// <summary>
    /// 备注
    /// </summary>
    public string Remark { get; set; }

    /// <summary>
    /// 打印次数
    /// </summary>
    public int PrintNum { get; set; }

    /// <summary>
    /// 卷票统计
    /// </summary>
    public List<ShiftClassConponDto> ShiftClassConponList { get; set; }

    /// <summary>
    /// 积分兑换统计
    /// </summary>
    public List<ShiftClassExchangDto> ShiftClassExchangList { get; set; }

    /// <summary>
    /// 印花活动统计
    /// </summary>
    public List<ShiftOilDiscountDto> ShiftOilDiscountList { get; set; }

    /// <summary>
    /// 至尊无油统计
    /// </summary>
    public List<ConsumeTypeDetailDto> ShiftNoOilGoodsList { get; set; }

    /// <summary>
    /// 快捷无油统计
    /// </summary>
    public List<ConsumeTypeDetailDto> ShiftNoOilQuickList { get; set; }

    /// <summary>
    /// 实体商品销售统计
    /// </summary>
    public List<NoOilSellStatisticsDto> NoOilSellStatistics { get; set; }
  }

  #region 卷票统计
  /// <summary>
  /// 卷票统计
  /// </summary>
  public class ShiftClassConponDto
  {
    /// <summary>
    /// id
    /// </summary>
    public string Id { get; set; }
    /// <summary>
    /// 优惠卷名称
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// 总数量
    /// </summary>
    public decimal TotalNum { get; set; }
  }
  #endregion

  #region 积分兑换统计

  /// <summary>
  /// TotalNum, TotalMoney and TotalPoint are sums for each GoodsID over the shift; money is in
  /// yuan.
  /// </summary>
  public class ShiftClassExchangDto
  {
    /// <summary>
    /// 商品ID
    /// </summary>
    public string GoodsID { get; set; }

    /// <summary>
    /// 商品名称
    /// </summary>
    public string GoodsName { get; set; }

    /// <summary>
    /// 总数量
    /// </summary>
    public decimal TotalNum { get; set; }

    /// <summary>
    /// 总金额【元】
    /// </summary>
    public decimal TotalMoney { get; set; }

    /// <summary>
    /// 总积分
    /// </summary>
    public decimal TotalPoint { get; set; }
  }
  #endregion

  #region 充值账户统计数据
  /// <summary>
  /// 充值账户统计
  /// </summary>
  public class TopUpAccountStatisticsDto
  {
    /// <summary>
    /// 通用账户充值记录【微信、支付宝、银联，各种方式都有】
    /// </summary>
    public List<ConsumeTypeDetailDto> MoneyStatistics { get; set; }
    /// <summary>
    /// 汽油账户充值记录现金、支付宝、微信（赠送+充值）
    /// </summary>
    public List<ConsumeTypeDetailDto> PetrolMoneyStatistics { get; set; }
    /// <summary>
    /// 柴油账户充值记录现金、支付宝、微信（赠送+充值）
    /// </summary>
    public List<ConsumeTypeDetailDto> DieselOilMoneyStatistics { get; set; }
    /// <summary>
    /// 天然气账户充值记录现金、支付宝、微信（赠送+充值）
    /// </summary>
    public List<ConsumeTypeDetailDto> NaturalGasMoneyStatistics { get; set; }

    /// <summary>
    /// 充值总统计
    /// </summary>
    public List<ConsumeTypeDetailDto> TopUpStatistics { get; set; }
  }
  #endregion

  #region 消费统计数据
  /// <summary>
  /// 油品销售统计&&会员充值统计&&退款金额统计&&加油枪及枪员统计&&会员售卡统计&&员工开卡统计&&会员延期统计&&会员充值次数统计数据结构
  /// </summary>
  public class ConsumeTypeDetailDto
  {
    /// <summary>
    /// 编码(可为货物编码、支付方式等编码)
    /// </summary>
    public string code { get; set; }

    /// <summary>
    /// 名称(可为货物名称、支付方式等名称)
    /// </summary>
    public string name { get; set; }

    /// <summary>
    /// 金额
    /// </summary>
    public decimal amount { get; set; }

    /// <summary>
    /// 数量(支付笔数，油品数量)
    /// </summary>
    public decimal number { get; set; }

    /// <summary>
    /// 优惠金额
    /// </summary>
    public decimal discountamount { get; set; }
  }
  #endregion

  #region 会员余额统计数据结构
  /// <summary>
  /// 会员余额统计数据结构
  /// </summary>
  public class MemberMoneyDetailDto
  {
    /// <summary>
    ///当班余额变动统计
    /// </summary>
    public decimal TotalMoney { get; set; }

    /// <summary>
    /// 当班余额余额统计---通用账户
    /// </summary>
    public decimal YeTotalMoney { get; set; }

    /// <summary>
    /// 当班余额账户统计---汽油账户
    /// </summary>
    public decimal PetrolTotalMoney { get; set; }

    /// <summary>
    /// 当班余额账户统计---柴油
    /// </summary>
    public decimal DieselOilTotalMoney { get; set; }

    /// <summary>
    /// 当班余额账户统计---天然气
    /// </summary>
    public decimal NaturalGasTotalMoney { get; set; }
    /// <summary>
    /// 历史会员余额变动统计
    /// </summary>
    public string HistoryData { get; set; }

    /// <summary>
    /// 当班余额变化统计(储值)
    /// </summary>
    public decimal Money { get; set; }

    /// <summary>
    /// 当班余额赠送金额(赠送余额)
    /// </summary>
    public decimal GiveMoney { get; set; }
  }

  #endregion

  #region 会员积分统计数据结构
  /// <summary>
  /// 会员积分统计数据结构
  /// </summary>
  public class MemberPointDetailDto
  {

    /// <summary>
    /// 会员积分统计
    /// </summary>
    public decimal TotalPoint { get; set; }

    /// <summary>
    /// 当班增加积分
    /// </summary>
    public decimal AddPoint { get; set; }

    /// <summary>
    /// 当班消费积分
    /// </summary>
    public decimal UsePoint { get; set; }
  }

  #endregion

  #region 交接班交班设置数据结构

  /// <summary>
  /// 交班参数
  /// </summary>
  public class SysShiftTurnOverParamDto
  {
    /// <summary>
    /// 是否操作交班后员工可以登录
    /// </summary>
    public int IsAdminWork { get; set; }

    /// <summary>
    /// 油枪加油消费数据统计
    /// </summary>
    public int IsShiftTurnOverOilConsumeData { get; set; }

    /// <summary>
    /// 无油交易
    /// </summary>
    public int IsShiftNoOilConsumeData { get; set; }

    /// <summary>
    /// 会员充值次数统计
    /// </summary>
    public int IsShiftTurnOverMemberData { get; set; }

    /// <summary>
    /// 会员充值次数统计
    /// </summary>
    public int IsShiftTurnOverRechargeCountData { get; set; }

    /// <summary>
    /// 会员充值统计
    /// </summary>
    public int IsShiftTurnOverTopUpData { get; set; }

    /// <summary>
    /// 会员余额统计
    /// </summary>
    public int IsShiftTurnOverMemberMoneyData { get; set; }

    /// <summary>
    /// 会员积分统计
    /// </summary>
    public int IsShiftTurnOverMemberPointData { get; set; }

    /// <summary>
    /// 油品销售统计
    /// </summary>
    public int IsShiftTurnOverOilData { get; set; }

    /// <summary>
    /// 油枪数据统计
    /// </summary>
    public int IsShiftTurnOverOilGunData { get; set; }

    /// <summary>
    /// 印花活动统计
    /// </summary>
    public int IsShiftOilDiscountData { get; set; }
  }
  #endregion




  #region 印花活动统计
  /// <summary>
  /// TotalNum is litres bought, not a count of items; DiscountMoney is the total discount for this
  /// oil.
  /// </summary>
  public class ShiftOilDiscountDto
  {
    /// <summary>
    /// 商品ID
    /// </summary>
    public string OilsID { get; set; }

    /// <summary>
    /// 商品名称
    /// </summary>
    public string GoodsName { get; set; }

    /// <summary>
    ///  购买升数
    /// </summary>
    public decimal TotalNum { get; set; }

    /// <summary>
    /// 优惠金额
    /// </summary>
    public decimal DiscountMoney { get; set; }
  }

  #endregion

  #region 实体商品统计数据
  /// <summary>
  /// 实体商品销售统计数据结构
  /// </summary>
  public class NoOilSellStatisticsDto
  {
    /// <summary>
    /// 实体商品销售【名称】
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 实体商品销售【本班售出总件数】
    /// </summary>
    public decimal Num { get; set; }

    /// <summary>
    /// 实体商品销售【本班售出总金额】
    /// </summary>
    public decimal Amount { get; set; }
  }
  #endregion

  #region 交班小票
  /// <summary>
  /// Layout item for one receipt piece; usually only one of the string, line or split-line members
  /// is used per item, chosen by IsLine and which members are set.
  /// </summary>
  public class NewPrintGMShiftTurnOverPageDto
  {
    /// <summary>
    /// 总大小
    /// </summary>
    public RectangleF ShiftDrawRect { get; set; }

    /// <summary>
    /// 居中文本
    /// </summary>
    public CenterShiftDrawString CenterShiftDrawString { get; set; }

    /// <summary>
    /// 左对齐文本
    /// </summary>
    public LeftShiftDrawString LeftShiftDrawString { get; set; }

    /// <summary>
    /// 属性名称/属性名称
    /// </summary>
    public MiddleShiftDrawString MiddleShiftDrawString { get; set; }

    /// <summary>
    /// 属性值
    /// </summary>
    public RightShiftDrawString RightShiftDrawString { get; set; }

    /// <summary>
    /// 没1行拆分后就大一点
    /// </summary>
    public int height { get; set; }

    //交班多条数据数组多索引
    public int rowindex { get; set; }

    /// <summary>
    /// 虚线
    /// </summary>
    public ShiftDrawSplitLine ShiftDrawSplitLine { get; set; }

    /// <summary>
    /// 是否是直线
    /// </summary>
    public bool IsLine { get; set; }

    //打印份数
    public int printNum { get; set; }
  }
  /// <summary>
  /// Drawn into layoutRectangle with format, so alignment comes from StringFormat and not from
  /// coordinates.
  /// </summary>
  public class CenterShiftDrawString
  {
    //交班小票文本字符串父类
    public string s { get; set; }

    //打印字体
    public Font font { get; set; }

    //画刷
    public Brush brush { get; set; }

    public RectangleF layoutRectangle { get; set; }
    
    //字符串居左居右显示
    public StringFormat format { get; set; }
  }

  /// <summary>
  /// Drawn at the point x, y with no bounding rectangle, so long text is not wrapped.
  /// </summary>
  public class LeftShiftDrawString
  {
    //交班小票文本字符串父类
    public string s { get; set; }

    //打印字体
    public Font font { get; set; }

    //画刷
    public Brush brush { get; set; }

    //字符串往右一定范围
    public float x { get; set; }

    //字符串往下一定范围
    public float y { get; set; }
  }
  #endregion

  #endregion
}
