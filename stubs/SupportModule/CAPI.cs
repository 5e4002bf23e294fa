// Stand-in for the helper API of the support library (SupportModule): MD5 of a text as lower-case
// hex.
using System.Security.Cryptography;
using System.Text;

namespace SupportModule
{
    public static class CAPI
    {
        public static string GetMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                    hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }
    }
}
