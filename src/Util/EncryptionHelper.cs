/*
 * Hashes the UTF-8 bytes of a string with SHA-1 and returns the digest as lowercase hexadecimal.
 */
using System.Security.Cryptography;
using System.Text;

namespace WelneZa.Util
{
    internal static class EncryptionHelper
    {
        public static string GenerateHash(string plainTextString)
        {
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(plainTextString));

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // Each byte becomes two hex digits, so the 20-byte digest gives a 40-character
                // string.
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
