/*
 * Holds process-wide static state, namely the logged-in user, the access token, an update URL and
 * the cashier settings, together with the data classes for cashier settings and secondary-screen
 * adverts. Any code can read or replace these values, and access is not synchronized.
 */
using System.Collections.Generic;

namespace poscashier
{
  /// <summary>
  /// 全局设置类
  /// </summary>
  public class GlobalSettings
  {
    private static SysInfo _User;//用户信息
    /// <summary>
    /// Set after login and attached to later requests.
    /// </summary>
    private static string _AccessToken;//登录后获取的accesstoken值，其后使用需要加上此token
    private static string _poscashierUpdateUrl;
    /// <summary>
    /// Null until assigned, so readers must handle the state before login.
    /// </summary>
    public static SysInfo User
    {
      get { return _User; }
      set { _User = value; }
    }
    public static string AccessToken
    {
      get { return _AccessToken; }
      set { _AccessToken = value; }
    }

    public static string poscashierUpdateUrl
    {
      get { return _poscashierUpdateUrl; }
      set { _poscashierUpdateUrl = value; }
    }

    /// <summary>
    /// Null until some code assigns a CashierSetting instance.
    /// </summary>
    public static CashierSetting CashierSetting { get; set; }
  }

  //副屏广告
  public class CashierAdvert
  {
    public string Title { get; set; }

    //1视频2图片
    public int AdvertType { get; set; }

    public int Sort { get; set; }

    //图片地址
    public string FileUrl { get; set; }

    //业务系统对接时使用
    public int State { get; set; }
  }

  //收银设置
  public class CashierSetting
  {
    //是否开启副屏
    public int IsEnableViceScreen { get; set; }

    //副屏是否开启购物车
    public int IsEnableShoppingCart { get; set; }

    //当购物车开启，是否上滑固定他，不让他影响副屏内容
    public int IsFixedShoppingCart { get; set; }

    //购物车提示音频来源1为系统音频，2为媒体文件列表中的音频，结合他选择
    public int IsEnableAudio { get; set; }

    //图片切换时间(秒)
    public int PictureSwitchTime { get; set; }

    //广告图片域名
    public string ImageDomain { get; set; }

    /// <summary>
    /// May be null when no advert list has been assigned.
    /// </summary>
    public List<CashierAdvert> CashierAdverts { get; set; }
  }
}
