/*
 * Builds display names for order goods by adding a type suffix in parentheses, and lists USB
 * printer devices found through WMI. GetGoodsName works from a print DTO and also looks at the
 * spec name and weighing flag, while GetGoodsNameStr takes the name and type directly and
 * recognises fewer types. WhoUsbDevicePrint queries Win32_PnPEntity for entries whose service is
 * usbprint, copies their properties into PnPEntityInfo values and parses vendor and product IDs
 * out of each device ID.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text.RegularExpressions;

namespace poscashier
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public class CommonHelper
    {

        /// <summary>
        /// 获取商品名
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public static string GetGoodsName(DTO.OrderDetailPrintOutputDto dto)
        {
            string goodsName = string.Empty;
            // Types 2, 3, 4, 5, 7 and 8 get a fixed suffix; for example, name X with type 5 gives
            // X(套餐).
            switch (dto.GoodsType)
            {
                case 2:
                    goodsName = string.Format("{0}({1})", dto.GoodsName, "服务");
                    break;
                case 3:
                    goodsName = string.Format("{0}({1})", dto.GoodsName, "计时");
                    break;
                case 4:
                    goodsName = string.Format("{0}({1})", dto.GoodsName, "计次");
                    break;
                case 5:
                    goodsName = string.Format("{0}({1})", dto.GoodsName, "套餐");
                    break;
                case 7:
                    goodsName = string.Format("{0}({1})", dto.GoodsName, "优惠券");
                    break;
                case 8:
                    goodsName = string.Format("{0}({1})", dto.GoodsName, "优惠券包");
                    break;
                default:
                    // Any other type prefers the spec name, then the weighing flag (IsWeighable ==
                    // 1), and falls back to 普通, so a weighable item that has a spec name still
                    // shows the spec.
                    if (!string.IsNullOrEmpty(dto.SpecsName))
                    {
                        goodsName = string.Format("{0}({1})", dto.GoodsName, dto.SpecsName);
                    }   
                    else if (dto.IsWeighable == 1)
                    {
                        goodsName = string.Format("{0}({1})", dto.GoodsName, "称重");
                    }
                    else
                    {
                        goodsName = string.Format("{0}({1})", dto.GoodsName, "普通");
                    }                   
                    break;
            }
            return goodsName;
        }
        /// <summary>
        /// 根据商品类型获取商品名（按商品名进行汇总，商品名中含分销商品名）
        /// </summary>
        /// <param name="GoodsName">商品名</param>
        /// <param name="GoodsType">商品类型</param>
        /// <returns></returns>
        public static string  GetGoodsNameStr(string GoodsName, int GoodsType)
        {
            string goodsName = string.Empty;
            // Unlike GetGoodsName, types 7 and 8 and any spec or weighing details fall through to
            // the 普通 suffix here, so the same item can be named differently by the two methods.
            switch (GoodsType)
            {
                case 2:
                    goodsName = string.Format("{0}({1})", GoodsName, "服务");
                    break;
                case 3:
                    goodsName = string.Format("{0}({1})", GoodsName, "计时");
                    break;
                case 4:
                    goodsName = string.Format("{0}({1})", GoodsName, "计次");                 
                    break;
                case 5:
                    goodsName = string.Format("{0}({1})", GoodsName, "套餐");                   
                    break;
                default:
                    goodsName = string.Format("{0}({1})", GoodsName, "普通");                  
                    break;
            }
            return goodsName;
        }
        /// <summary>
        /// 获取Pnp设备
        /// </summary>
        /// <returns></returns>
        public static List<PnPEntityInfo> WhoUsbDevicePrint()
        {
            List<PnPEntityInfo> infos = new List<PnPEntityInfo>();
            // Using the Win32_PnPEntity WMI class.
            ManagementObjectSearcher searchprint = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Service='usbprint'");
            ManagementObjectCollection found_pnp = searchprint.Get();
            // no PnP printer device found ...
            if (found_pnp != null)
            {
                foreach (ManagementObject printer in found_pnp)
                {
                    // Declare and instantiate a new instance for each found device.
                    PnPEntityInfo info;
                    info = new PnPEntityInfo();
                    // Each property is read with as string, so a null or non-string value becomes
                    // null rather than throwing.
                    info.PNPDeviceID = printer["PNPDeviceID"] as string;
                    info.Name = printer["Name"] as string;
                    info.Description = printer["Description"] as string;
                    info.Service = printer["Service"] as string;
                    info.Status = printer["Status"] as string;

                    //  Sample string (Pnp Device ID):
                    //  USB\VID_03F0&PID_0324\T8338R0Y0HBUD
                    //
                    //  Using a regular expression, we'll search for a four
                    // digit hex number after the 'VID_', and the other four 
                    // digit hex number after 'PID_' in a format of HHHH.
                    // Only upper-case hex after VID_ and PID_ matches. Without a match, VendorID
                    // and ProductID stay 0.
                    Match matchVPid = Regex.Match(info.PNPDeviceID, @"VID_[0-9|A-F]{4}&PID_[0-9|A-F]{4}");
                    if (matchVPid.Success)
                    {
                        // In a match such as VID_03F0&PID_0324, the vendor digits start at offset
                        // 4 and the product digits at offset 13, and both are parsed as hex, so
                        // 03F0 gives 1008 and 0324 gives 804.
                        info.VendorID = Convert.ToUInt16(matchVPid.Value.Substring(4, 4), 16);
                        info.ProductID = Convert.ToUInt16(matchVPid.Value.Substring(13, 4), 16);
                    }
                    infos.Add(info);
                }
            }
            // An empty result is returned as null rather than as an empty list, so callers must
            // check for null before iterating.
            if (infos.Count == 0)
                return null;
            else
                return infos;
        }


        /// <summary>
        /// This is a struct, so entries read from the returned list are copies; changing a field on
        /// one does not update the list element unless it is assigned back.
        /// </summary>
        public struct PnPEntityInfo
        {
            // Variables to store data
            public string PNPDeviceID;
            public string Name;
            public string Description;
            public string Service;
            public string Status;
            /// <summary>
            /// VendorID and ProductID are filled only when the device ID matches the VID/PID
            /// pattern.
            /// </summary>
            public UInt16 VendorID;
            public UInt16 ProductID;
            public Guid ClassGuid;
        };

        /// <summary>
        /// VID and PID are int here but UInt16 in PnPEntityInfo, so copying them from this class
        /// into that struct needs an explicit cast.
        /// </summary>
        public class PnpDto
        {
            public string Name { get; set; }
            public int VID { get; set; }
            public int PID { get; set; }
        }



    }
}
