/*
 * Drives a contactless MIFARE Classic reader, using ICCardM1 for reader calls and key conversion
 * and mifareone for card commands, all on the single sector held in secNumber. ICM1Connect stores
 * the handle in icdev for every later call, and st holds the status of the most recent call. The
 * card protocol requires the card to be selected with ICM1FindCard and the sector to be
 * authenticated with ICM1Auth before ICM1ReadMsg or ICM1WriteMsg can reach its blocks. Data moves
 * as 32 hex characters per 16-byte block.
 */
using System;
using System.Text;

namespace poscashier
{
    /// <summary>
    /// errMsg is set only on some failures and never cleared. ICM1Connect and ICM1Beep never set
    /// it.
    /// </summary>
    public class ICCardM1Mgr
    {
        int icdev;
        Int16 st;
        string icKey = "000000000000";
        //IC卡处理的块，如果卡有4个区块，这个参数可选1,2,3,默认1 
        int secNumber = 1;

        public string errMsg = "";

        public ICCardM1Mgr()
        {

        }
        public bool ICM1Connect()
        {
            st = 0;
            icdev = ICCardM1.rf_init(0, 9600);
            if (icdev > 0)
            {
                //访问读卡器是否成功？
                return true;
            }
            return false;
        }
        public bool ICM1DisConnect()
        {
            // When icdev is not positive, no exit call is made, and the result then depends on st
            // as left by the previous call.
            if (icdev > 0)
                st = ICCardM1.rf_exit(icdev);
            if (st == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 读卡器蜂鸣
        /// </summary>
        /// <returns></returns>
        public bool ICM1Beep()
        {
            st = ICCardM1.rf_beep(icdev, 10);
            if (st == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 寻卡方法，成功找到返回true,找不到返回false
        /// </summary>
        public bool ICM1FindCard()
        {
            UInt16 TagType = 0;
            byte Size = 0;
            uint snr = 0;

            // The reset's status is ignored. Request, anticollision and select then run in that
            // order, each stopping with its own message on a nonzero status. Select uses the
            // serial number that anticollision returned in snr.
            mifareone.rf_reset(icdev, 3);

            st = mifareone.rf_request(icdev, 1, out TagType);
            if (st != 0)
            {
                errMsg = "未找到IC卡，请将IC卡水平放置到读卡器正上方。";
                return false;
            }
            st = mifareone.rf_anticoll(icdev, 0, out snr);
            if (st != 0)
            {
                errMsg = "读取卡序列号失败！";
                return false;
            }
            st = mifareone.rf_select(icdev, snr, out Size);
            if (st != 0)
            {
                errMsg = "卡片读取失败！";
                return false;
            }
            return true;
        }

        public bool ICM1Auth()
        {
            return ICM1Auth(this.icKey);
        }

        public bool ICM1Auth(string authKey)
        {
            byte[] sKey = new byte[17];
            byte[] bufHex = new byte[7];
            int i = 0;
            int ilen = authKey.Length;
            // The key must be exactly 12 hex characters, which a_hex packs into the 6 bytes of a
            // MIFARE Classic key; "abc" fails the length test and "00112233445g" fails the
            // character test, both with the same message.
            if (ilen != 12)
            {
                errMsg = "IC卡密码格式不正确！";
                return false;
            }
            for (i = 0; i < ilen; i++)
            {
                if (!((authKey[i] >= '0' && authKey[i] <= '9') ||
                    (authKey[i] >= 'a' && authKey[i] <= 'f') ||
                    (authKey[i] >= 'A' && authKey[i] <= 'F')))
                {
                    break;
                }
            }
            if (i != ilen)
            {
                errMsg = "IC卡密码格式不正确！";
                return false;
            }

            sKey = System.Text.Encoding.ASCII.GetBytes(authKey);
            ICCardM1.a_hex(sKey, bufHex, 12);

            // The key is loaded into the reader for sector secNumber and only then used to
            // authenticate that sector, so a load failure stops before authentication is tried.
            st = ICCardM1.rf_load_key(icdev, 0, secNumber, bufHex);
            if (st != 0)
            {
                errMsg = "装载密码失败！";
                return false;
            }
            st = mifareone.rf_authentication(icdev, 0, secNumber);
            if (st != 0)
            {
                errMsg = "密码验证失败！";
                return false;
            }
            return true;
        }

        public bool ICM1ReadMsg(System.Text.StringBuilder sbMsg, int readType)
        {
            int i = 0;
            byte[] wdata = new byte[16];
            byte[] hdata = new byte[32];
            for (i = 0; i < 16; i++)
                wdata[i] = 0;
            for (i = 0; i < 32; i++)
                hdata[i] = 0;
            // Type 1 reads block secNumber * 4, type 2 reads the next block, and any other value
            // reads the one after; with sector 1 these are blocks 4, 5 and 6. Success appends 32
            // hex characters to sbMsg without clearing it.
            if (readType == 1)
                st = mifareone.rf_read(icdev, secNumber * 4, wdata);
            else if (readType == 2)
                st = mifareone.rf_read(icdev, secNumber * 4 + 1, wdata);
            else
                st = mifareone.rf_read(icdev, secNumber * 4 + 2, wdata);
            if (st == 0)
            {
                ICCardM1.hex_a(wdata, hdata, 16);
                sbMsg.Append(System.Text.Encoding.ASCII.GetString(hdata));
                return true;
            }
            else
            {
                errMsg = "数据读取失败！";
                return false;
            }

        }

        public bool ICM1WriteMsg(string writeData, int writeType)
        {
            int i = 0;
            byte[] wdata = new byte[16];
            byte[] hdata = new byte[32];

            // Padding and validation match IC4442WriteMsg in ICCard4442UMgr: short input is filled
            // with 'f' to 32 characters, and any non-hex character rejects the input before
            // anything reaches the card.
            if (writeData.Length < 32)
            {
                for (int j = writeData.Length; j < 32; j++)
                    writeData += "f";
            }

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

            hdata = System.Text.Encoding.ASCII.GetBytes(writeData);
            // The 32 characters become the 16 bytes of one MIFARE block.
            ICCardM1.a_hex(hdata, wdata, 32);

            // Types 1 to 3 reach the same blocks that ICM1ReadMsg reads. Any other value writes
            // block secNumber * 4 + 3, which on MIFARE Classic is the sector trailer that holds
            // the sector's keys and access bits.
            if (writeType == 1)
            {
                st = mifareone.rf_write(icdev, secNumber * 4, wdata);
            }
            else if (writeType == 2)
            {
                st = mifareone.rf_write(icdev, secNumber * 4 + 1, wdata);
            }
            else if (writeType == 3)
            {
                st = mifareone.rf_write(icdev, secNumber * 4 + 2, wdata);
            }
            else
            {
                st = mifareone.rf_write(icdev, secNumber * 4 + 3, wdata);
            }

            if (st == 0)
            {
                return true;
            }
            else
            {
                // A failed write only sets this message; the block address that was tried is not
                // reported.
                errMsg = "数据写入失败！";
                return false;
            }
        }
    }
}
