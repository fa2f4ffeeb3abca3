using System.Security.Cryptography;
using System.Text;

namespace MMO.Common.Utils
{
    public static class String
    {
        // Token of a purchase: hex MD5 of the text, the same on the client and the servers
        public static string Hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
