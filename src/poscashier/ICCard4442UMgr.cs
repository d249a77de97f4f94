/*
 * Drives a contact reader for 4442-type memory cards, using ICCard4442U for device calls and hex
 * conversion and ICCard4442 for card operations. IC4442Connect stores the reader handle in icdev,
 * and every later call passes it back. st keeps the status code of the most recent call. A session
 * connects, checks for a card, verifies the key in icKey, then reads or writes a 16-byte area
 * chosen by a type number. Failures return false, and only some of them put a message in errMsg,
 * which is never cleared.
 */
using System.Text;

namespace poscashier
{
    public class ICCard4442UMgr
    {
        protected int icdev;
        protected int st = 0;
        /// <summary>
        /// Six hex characters; IC4442Verify converts them into the three key bytes passed to
        /// csc_4442.
        /// </summary>
        string icKey = "ffffff";

        public string errMsg = "";

        public ICCard4442UMgr()
        {

        }
        /// <summary>
        /// 初始化IC卡读卡器
        /// </summary>
        public bool IC4442Connect()
        {
            st = 0;

            // A handle of zero or below counts as failure; a positive handle still only succeeds
            // if CheckDevice also succeeds.
            icdev = ICCard4442U.ic_init(0, 9600);
            if (icdev <= 0)
            {
                errMsg = "打开USB接口失败！";
                return false;
            }
            return CheckDevice();
        }
        /// <summary>
        /// 读取已打开的读卡器的状态和硬件版本号
        /// </summary>
        protected bool CheckDevice()
        {
            byte[] version = new byte[30];
            byte[] status = new byte[5];
            // Both buffers are local and discarded, so only the status codes of get_status and
            // srd_ver decide the result, and a failing code stays in st.
            st = ICCard4442U.get_status(icdev, status);
            if (st != 0)
            {
                //get_status  获取设备状态字节
                errMsg = "获取设备状态失败！";
                return false;
            }
            st = ICCard4442U.srd_ver(icdev, 18, version);
            if (st != 0)
            {
                errMsg = "读取硬件版本号失败！";
                return false;
            }
            return true;
        }
        /// <summary>
        /// 断开IC卡读卡器连接
        /// </summary>
        public bool IC4442DisConnect()
        {
            st = ICCard4442U.ic_exit(icdev);
            if (st != 0)
            {
                return false;
            }
            return true;
        }
        //蜂鸣一声
        public bool IC4442Beep()
        {
            st = ICCard4442U.dv_beep(icdev, 10);
            if (st == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 寻卡方法，成功找到返回true,找不到返回false
        /// </summary>
        public bool IC4442FindCard()
        {
            // Zero means a card is present; the two listed negative codes get their own messages,
            // and any other nonzero code returns false without touching errMsg.
            st = ICCard4442.chk_4442(icdev);
            if (st == 0)
            {
                return true;
            }
            if (st == -133)
            {
                errMsg = "卡片检测错误，请检查卡片是否插入正确！";
            }
            else if (st == -134)
            {
                errMsg = "未检测到IC卡，请插卡！";
            }
            return false;
        }
        /// <summary>
        /// IC卡验证。
        /// </summary>
        public bool IC4442Verify()
        {
            byte[] sKey = new byte[20];
            byte[] bufHex = new byte[20];
            // The preallocated array is replaced by the ASCII bytes of icKey, and asc_hex packs
            // those 6 characters into the first 3 bytes of bufHex. A failed check returns false
            // without setting errMsg.
            sKey = System.Text.Encoding.ASCII.GetBytes(icKey);
            ICCard4442U.asc_hex(sKey, bufHex, 6);
            st = ICCard4442.csc_4442(icdev, 3, bufHex);
            if (st == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 向卡片内写加密过的数据
        /// </summary>
        /// <param name="writeData"></param>
        /// <param name="writeType"></param>
        public bool IC4442WriteMsg(string writeData, int writeType)
        {
            int i = 0;
            byte[] wdata = new byte[16];
            byte[] hdata = new byte[32];

            // Short input is padded with 'f' up to 32 characters, so "12ab" becomes "12ab"
            // followed by 28 'f's and an empty string becomes 32 'f's; a null string throws at the
            // Length check.
            if (writeData.Length < 32)
            {
                for (int j = writeData.Length; j < 32; j++)
                    writeData += "f";
            }

            // i stops at the first character outside 0-9, a-f, A-F; for "12g4…" it stops at 2,
            // which differs from Length and rejects the input.
            for (i = 0; i < writeData.Length; i++)
            {
                if (!((writeData[i] >= '0' && writeData[i] <= '9') ||
                    (writeData[i] >= 'a' && writeData[i] <= 'f') ||
                    (writeData[i] >= 'A' && writeData[i] <= 'F')))
                {
                    break;
                }
            }

            if (i != writeData.Length)
            {
                errMsg = "写入数据必须是16进制字符串！";
                return false;
            }
            hdata = Encoding.ASCII.GetBytes(writeData);

            ICCard4442U.asc_hex(hdata, wdata, 32);
            // Type 1 selects address 64, type 2 selects 96, and every other value keeps 128;
            // IC4442ReadMsg uses the same mapping, so a type reads back what that type wrote.
            short startAddress = 128;
            switch (writeType)
            {
                case 1:
                    startAddress = 64;
                    break;
                case 2:
                    startAddress = 96;
                    break;
            }
            st = ICCard4442.swr_4442(icdev, startAddress, 16, wdata);
            if (st == 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// I卡数据读取
        /// </summary>
        /// <param name="sbMsg">读取的结果</param>
        /// <param name="readType">读取类型，有1，2，3可选，表示读取不同区块的数据</param>
        /// <returns></returns>
        public bool IC4442ReadMsg(System.Text.StringBuilder sbMsg, int readType)
        {
            int i = 0;
            byte[] wdata = new byte[16];
            byte[] hdata = new byte[32];
            for (i = 0; i < 16; i++)
                wdata[i] = 0;
            for (i = 0; i < 32; i++)
                hdata[i] = 0;
            short startAddress = 128;
            switch (readType)
            {
                case 1:
                    startAddress = 64;
                    break;
                case 2:
                    startAddress = 96;
                    break;
            }

            // On success the 16 bytes become 32 hex characters appended to sbMsg, which is not
            // cleared first; on failure sbMsg is unchanged and errMsg is not set.
            st = ICCard4442.srd_4442(icdev, startAddress, 16, wdata);
            if (st == 0)
            {
                st = ICCard4442U.hex_asc(wdata, hdata, 16);
                sbMsg.Append(Encoding.ASCII.GetString(hdata));
                return true;
            }
            return false;
        }
        /// <summary>
        /// 读取密码剩余可试次数
        /// </summary>
        /// <returns></returns>
        public int IC4442PwdTriesLeft()
        {
            byte triesLeft;
            // The count written by rsct_4442 is returned widened to int, and the call's status is
            // kept in st.
            st = ICCard4442.rsct_4442(icdev, out triesLeft);
            return triesLeft;
        }
    }
}
