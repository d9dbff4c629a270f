/*
 * Turns text into Base64 ciphertext and back by XOR-ing each byte with a repeating key byte and
 * with its own 1-based position. Encrypt goes UTF-8 bytes, then mask, then Base64, and Decrypt
 * reverses those steps. Because XOR undoes itself, both loops apply the same two masks.
 */
using System;
using System.Text;

namespace SupplierPreferences
{
    public static class Helper
    {
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("ENCRYPTION_KEY_PLACEHOLDER");

        public static string Decrypt(string text)
        {
            // Null or empty input gives null rather than an empty string.
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            var data = Convert.FromBase64String(text);
            return SimpleDecrypt(data);
        }

        public static string Encrypt(string text)
        {
            var data = Encoding.UTF8.GetBytes(text);
            var result = SimpleEncrypt(data);
            return Convert.ToBase64String(result);
        }

        internal static string SimpleDecrypt(byte[] data, byte[] key = null)
        {
            if (key == null)
            {
                key = Key;
            }

            var result = new byte[data.Length];
            for (var i = 0; i < data.Length; i++)
            {
                // These are the same masks as in SimpleEncrypt in a different order, which XOR
                // ignores. The cast keeps only the low 8 bits of i + 1, so at i = 255 the position
                // mask is 0, and at i = 256 it is 1 again.
                result[i] = (byte)(data[i] ^ key[i % key.Length] ^ (i + 1));
            }

            return Encoding.UTF8.GetString(result);
        }

        internal static byte[] SimpleEncrypt(byte[] data, byte[] key = null)
        {
            if (key == null)
            {
                key = Key;
            }

            var result = new byte[data.Length];
            for (var i = 0; i < data.Length; i++)
            {
                result[i] = (byte)(data[i] ^ (i + 1) ^ key[i % key.Length]);
            }

            return result;
        }
    }
}
