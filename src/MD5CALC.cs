/*
 * Computes the MD5 digest of a file by streaming its contents read-only, then returns that digest
 * as hexadecimal text.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AutoUpdaterV2
{
    public class MD5CALC
    {
        /// <summary>
        /// 计算文件的MD5, 32位大写
        /// </summary>
        public static string GetMD5(string filePath)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(fs);
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    // The 16-byte digest becomes 32 characters, since X2 gives two uppercase
                    // digits per byte; for example, byte 10 becomes "0A".
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }
    }
}
