/*
 * Builds, stores and checks licensing data for this machine. Hardware identifiers kept in static
 * fields are joined with the licence start and expiry times into one string. That string is
 * AES-encrypted with the shared static key and IV, Base64-encoded and written as UTF-8 to a file
 * under the system root; getCodeFromLocal reads the file back and reverses those steps. A second
 * path makes a timed token: CryptoSoftOpenInfo encrypts the current time plus an authorised flag,
 * and DecryptSoftOpenInfo accepts it only if the flag is TRUE and the time is under ten minutes
 * old. WMI queries and ipconfig output supply the hardware identifiers.
 */
using System;
using System.Linq;
using System.Text;
using System.Management;
using System.Diagnostics;
using System.IO;

namespace SelectWordsFromTrain
{
    /// <summary>
    ///用于验证信息 
    /// </summary>
    public class VerifyClass
    {
        /// <summary>
        /// 将本机验证信息保存到系统目录下 %SystemRoot%下wechatprosetting.inf文件
        /// </summary>
        /// <returns></returns>
        private bool storeToLocal()
        {
                     
            // The hardware values are read from the static fields, so those must be filled before
            // this runs; the two DateTime values become text through the current culture's default
            // format.
            String infomation = cpuId + "," + macAddress + "," + biosId + "," + hardDiskId + "," + baseBoardId + timeExpire + timeStart;

            // writeToLocal encrypts before writing, and the result is false if the file could not
            // be created or written.
            return writeToLocal(infomation);
        }


        /// <summary>
        /// 生成验证客服端新版本打开 加密信息
        /// </summary>
        /// <param name="hasRight">是否已获得授权（用户已打开）</param>
        /// <returns></returns>
        public string CryptoSoftOpenInfo(bool hasRight = false)
        {
            //当前时间!是否已获得授权
            return AESEncode(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "!" + hasRight.ToString().ToUpper());
        }



        /// <summary>
        /// 解密 新版本打开 验证信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static bool DecryptSoftOpenInfo(string info = null)
        {
            // Stays false on every failure path: null input, bad Base64, failed decryption, a
            // token without exactly two parts, a flag other than TRUE, or an old timestamp.
            bool isauthenticated = false;//是否 新版本授权通过（用户已打开新版）

            try
            {
                //解密
                if (info != null)
                {
                    // AESDecode may throw on malformed Base64 or return null when decryption
                    // fails; a null makes Split throw, and the surrounding catch turns either case
                    // into false.
                    info = AESDecode(info);
                    //currenttaime + "!" + hasRight
                    string[] codeSplited = info.Split(new string[] { "!" }, StringSplitOptions.RemoveEmptyEntries);
                    // The token is "yyyy-MM-dd HH:mm:ss!TRUE" as built by CryptoSoftOpenInfo; the
                    // date part holds no '!', so a well-formed token splits into exactly two
                    // parts.
                    if (codeSplited.Length == 2)
                    {
                        //已授权
                        if (true.ToString().ToUpper() == codeSplited[1])
                        {
                            // If parsing fails, t stays DateTime.MinValue, its age is then
                            // enormous and the check below rejects the token. Example: a token
                            // stamped 12:00:00 and checked at 12:09:59 passes; checked at 12:10:00
                            // its age is exactly 10 minutes and it fails.
                            DateTime t;
                            DateTime.TryParse(codeSplited[0], out t);
                            //已授权，且再10分钟内 视为验证通过
                            if ((DateTime.Now - t).TotalMinutes < 10)
                                isauthenticated = true;
                        }

                    }
                }
            }
            catch { }

            return isauthenticated;
        }

        /// <summary>
        /// 读取本机保存的验证信息并解密
        /// </summary>
        /// <returns></returns>
        private string getCodeFromLocal()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                // A missing file falls through to return null, the same result as any read or
                // decrypt error caught below.
                if (File.Exists(basePath))
                {
                    using (FileStream fs = File.OpenRead(basePath))
                    {
                        // The whole file is read into one buffer sized from the stream length; the
                        // loop keeps calling Read because one call may return fewer bytes than
                        // asked, and it stops early if the stream ends.
                        byte[] temp = new Byte[fs.Length];
                        int iLen = (int)fs.Length;
                        int iRead = 0, n = 0;
                        while (iLen > 0)
                        {
                            n = fs.Read(temp, iRead, iLen);
                            if (n == 0)
                            {
                                break;
                            }
                            iRead = iRead + n;
                            iLen = iLen - n;
                        }

                        // The bytes are the UTF-8 Base64 text written by writeToLocal, so they are
                        // decoded to a string first and then decrypted.
                        return AESDecode(new UTF8Encoding(true).GetString(temp));
                    }
                }

            }
            catch
            {

            }

            return null;
        }



        /// <summary>
        /// 把启动参数保存到本地
        /// </summary>
        /// <param name="argumentsCode"></param>
        /// <returns></returns>
        public static bool writeToLocal(string argumentsCode)
        {

            try
            {
                // File.Create truncates any existing file, so each call replaces the stored record
                // rather than appending to it.
                using (FileStream fs = File.Create(basePath))
                {
                    // If AESEncode returns null (empty input or missing key or IV), GetBytes
                    // throws and the method returns false.
                    byte[] info = new UTF8Encoding(true).GetBytes(AESEncode(argumentsCode));
                    fs.Write(info, 0, info.Length);
                }
                return true;
            }
            catch
            {

            }
            return false;
        }



        /// <summary>
        /// 对字符串进行，获取MD5值
        /// </summary>
        /// <param name="str">要获取获取MD5值的原始字符</param>
        /// <returns></returns>
        public static string GetMD5HashFromString(string str)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5CSP = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
            byte[] hashBytes = md5CSP.ComputeHash(bytes);
            md5CSP.Clear();
            string ret = "";
            for (int i = 0; i < hashBytes.Length; i++)
            {
                // Each byte is written as uppercase hex padded to two digits, so the 16-byte MD5
                // hash gives 32 characters; for example byte 0x0A becomes "0A".
                ret += hashBytes[i].ToString("X").PadLeft(2, '0');
            }
            return ret.ToUpper();
        }



        #region 本机验证信息


        /// <summary>
        /// CPU的序列号
        /// </summary>
        public static string cpuId = "11111111111111111111";

        /// <summary>
        /// 无线网卡（Net的物理列）
        /// </summary>
        public static string macAddress = "11111111111111111111";

        /// <summary>
        /// BIOS信息序列号
        /// </summary>
        public static string biosId = "11111111111111111111";

        /// <summary>
        /// 硬盘序列号
        /// </summary>
        public static string hardDiskId = "11111111111111111111";

        /// <summary>
        /// 主板序列号
        /// </summary>
        public static string baseBoardId = "11111111111111111111";

        /// <summary>
        /// 使用者的MD5校验值
        /// </summary>
        public static string keyMd5 = "";

        /// <summary>
        /// 是否已激活
        /// </summary>
        public static bool isActived { get; private set; }

        /// <summary>
        /// 授权过期时间
        /// </summary>
        public static DateTime timeExpire = DateTime.MinValue;

        /// <summary>
        /// 授权开始时间
        /// </summary>
        public static DateTime timeStart = DateTime.MinValue;

        /// <summary>
        /// 加密解密使用 key值
        /// </summary>
        private static byte[] key = System.Text.Encoding.Default.GetBytes("REPLACE_WITH_32_BYTE_AES_KEY_000"); 

        /// <summary>
        /// 加密解密使用  key对应的偏移量
        /// </summary>
        private static byte[] IV = System.Text.Encoding.Default.GetBytes("REPLACE_16B_IV__");

        /// <summary>
        /// 存储授权验证信息的本机获取文件路径
        /// </summary>
        private static string basePath = Environment.ExpandEnvironmentVariables(" %SystemRoot%") + "\\wechatprosetting.inf";
        
        #endregion


        /// <summary>
        /// 解密AES字符串
        /// </summary>
        /// <param name="orginal"></param>
        /// <returns></returns>
        public static string AESDecode( string orginal)
        {
            // Null or empty input returns null without creating a crypto provider; a missing key
            // or IV does the same.
            if (orginal != null && orginal.Length > 0)
            {
                /* 检查 Key、IV*/
                if (key == null || key.Length == 0)
                {
                    return null;
                }
                if (IV == null || IV.Length == 0)
                {
                    return null;
                }

                // This conversion runs before the try, so malformed Base64 throws FormatException
                // to the caller instead of yielding null.
                byte[] cipherTextBytes = Convert.FromBase64String(orginal);
                /* 解密 */
                string srDecryptdString = null;
                try
                {
                    // Uses the same static key and IV as AESEncode with the provider's default CBC
                    // mode and PKCS7 padding, so only text produced by AESEncode with these values
                    // decrypts.
                    using (System.Security.Cryptography.AesCryptoServiceProvider rijAlg = new System.Security.Cryptography.AesCryptoServiceProvider() { Key = key, IV = IV })
                    {
                        System.Security.Cryptography.ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                        using (System.IO.MemoryStream msDecrypt = new System.IO.MemoryStream(cipherTextBytes))
                        {
                            using (System.Security.Cryptography.CryptoStream csDecrypt = new System.Security.Cryptography.CryptoStream(msDecrypt, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
                            {
                                using (System.IO.StreamReader srDecrypt = new System.IO.StreamReader(csDecrypt))
                                {
                                    // StreamReader decodes the plaintext as UTF-8 by default,
                                    // matching the StreamWriter used in AESEncode.
                                    srDecryptdString = srDecrypt.ReadToEnd();
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
                // Null here means decryption or padding failed and the exception was swallowed
                // above.
                return srDecryptdString;
            }
            return null;
        }

       /// <summary>
        /// 用AES加密字符串
       /// </summary>
       /// <param name="orginal"></param>
       /// <returns></returns>
        public static string AESEncode( string orginal)
        {
            if (orginal != null && orginal.Length > 0)
            {
                /* 检查 Key、IV*/
                if (key == null || key.Length == 0)
                {
                    return null;
                }
                if (IV == null || IV.Length == 0)
                {
                        return null;
                }

                byte[] encrypted = null;
                // Unlike AESDecode there is no try, so a key or IV length that AES rejects throws
                // to the caller.
                using (System.Security.Cryptography.AesCryptoServiceProvider rijAlg = new System.Security.Cryptography.AesCryptoServiceProvider() { Key = key, IV = IV })
                {
                    System.Security.Cryptography.ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);
                    using (System.IO.MemoryStream msEncrypt = new System.IO.MemoryStream())
                    {
                        using (System.Security.Cryptography.CryptoStream csEncrypt = new System.Security.Cryptography.CryptoStream(msEncrypt, encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
                        {
                            using (System.IO.StreamWriter swEncrypt = new System.IO.StreamWriter(csEncrypt))
                            {
                                swEncrypt.Write(orginal);
                            }
                            // Disposing the StreamWriter has already closed the CryptoStream,
                            // which writes the final padded block; ToArray is taken after that so
                            // the ciphertext is complete.
                            encrypted = msEncrypt.ToArray();
                        }
                    }
                }
                // Example: 20 ASCII characters pad to 32 bytes of ciphertext, which Base64 renders
                // as 44 characters.
                return Convert.ToBase64String(encrypted);
            }

            return null;
        }




        /// <summary>
        /// 获取CPU序列号代码 
        /// </summary>
        /// <returns>string CPU序列号</returns>
        public string getCPUid()
        {
            string cpuInfo = null;
            // Only the first Win32_Processor instance is read; there is no try, so a WMI error or
            // a null ProcessorId reaches the caller.
            ManagementClass managementClass = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc = managementClass.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                cpuInfo = mo.Properties["ProcessorId"].Value.ToString();  //获取CPU序列号
                break;
            }//end foreach
            return cpuInfo;
        }  //end method


        /// <summary>
        /// 读取硬盘ID
        /// </summary>
        /// <returns>String 硬盘ID</returns>
        private string getHardDiskId()
        {
            // Null is returned when WMI fails, no drive is listed, or the first drive has no
            // SerialNumber, since the null Value makes ToString throw into the catch.
            String hardDiskId = null;
            try
            {
                ManagementClass managementClass = new ManagementClass("win32_DiskDrive");
                ManagementObjectCollection moc = managementClass.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Trim strips the spaces that can surround the drive serial.
                    hardDiskId = mo.Properties["SerialNumber"].Value.ToString().Trim();
                    break;
                }
            }
            catch
            {
                
            }
            return hardDiskId;
        }


        /// <summary>
        /// 获取主板的BIOS信息 BIOS ID
        /// </summary>
        /// <returns></returns>
        private string getBiosId()
        {
            // Same pattern as getHardDiskId: first instance only, null on any error.
            String biosId = null;
            try
            {
                ManagementClass managementClass = new ManagementClass("Win32_BIOS");
                ManagementObjectCollection moc = managementClass.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    biosId = mo.Properties["SerialNumber"].Value.ToString();
                    break;
                }
            }
            catch
            {
                
            }
            return biosId;
        }


        /// <summary>
        /// 获取主板管理信息ID
        /// </summary>
        /// <returns></returns>
        private string getBaseBoardId()
        {
            // Same pattern again for the first Win32_BaseBoard instance; null on any error.
            String baseBoardId = null;

            try
            {
                ManagementClass managementClass = new ManagementClass("Win32_BaseBoard");
                ManagementObjectCollection moc = managementClass.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    baseBoardId = mo.Properties["SerialNumber"].Value.ToString();
                    break;
                }
            }
            catch 
            { 
                
            }
            return baseBoardId;
        }


        /// <summary>
        /// 通过DOS命令方式获取MAC地址
        /// </summary>
        /// <returns></returns>
        public string GetMacAddressByDos()
        {
            // Stays empty when ipconfig output has no matching label; the WMI fallback runs only
            // when an exception is thrown.
            string mac = "";
            Process process = null;
            StreamReader sReader = null;

            try
            {
                // FileName is overwritten, so ipconfig /all is started directly rather than
                // through cmd.exe; output is redirected so it can be read here without a window.
                ProcessStartInfo start = new ProcessStartInfo("cmd.exe");
                start.FileName = "ipconfig";
                start.Arguments = "/all";
                start.CreateNoWindow = true;
                start.RedirectStandardOutput = true;
                start.RedirectStandardInput = true;
                start.UseShellExecute = false;


                process = Process.Start(start);
                sReader = process.StandardOutput;

                #region 使用中文操作系统
                //截取输出流
                string ssReader = sReader.ReadToEnd();

                // The English label is tried before the Chinese one, and the first adapter listed
                // with that label is used; an index of 0 is also treated as not found.
                int index = ssReader.ToLower().IndexOf("physical address");
                if (index == -1) index = ssReader.ToLower().IndexOf("物理地址");


                if (index > 0)
                {
                    ssReader = ssReader.Substring(index);
                    // The value starts two characters after the first colon (the colon and a
                    // space) and ends at the line break; for example "Physical Address. . . :
                    // 00-1A-2B-3C-4D-5E" yields 00-1A-2B-3C-4D-5E, then dashes become colons.
                    index = ssReader.IndexOf(":");

                    index += 2;

                    mac = ssReader.Substring(index, ssReader.IndexOf("\r\n") - index);
                    mac = mac.Replace('-', ':');
                }
                #endregion
            }
            catch
            {
                //改用WMI获取
                ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter WHERE ((MACAddress Is Not NULL) AND (Manufacturer <> 'Microsoft'))");

                // The loop overwrites on each match, so the last matching adapter wins, unlike the
                // ipconfig path which takes the first; WMI already reports MACs with colons.
                string macAddress_WMI = "";
                foreach (ManagementObject managementObject in managementObjectSearcher.Get())
                {
                    macAddress_WMI = managementObject["MACAddress"].ToString().Trim();

                }
                // Returning from the catch still runs the finally block below.
                return macAddress_WMI;
            }
            finally
            {
                if (process != null)
                {
                    // ReadToEnd has already drained the output, so waiting for exit here does not
                    // stall on a full pipe.
                    process.WaitForExit();
                    process.Close();
                }
                if (sReader != null)
                {
                    sReader.Close();
                }
            }

            // Reached only on the ipconfig path, whether or not a label was found.
            return mac;
        }


    }
}
