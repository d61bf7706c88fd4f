/*
 * Turns strings into Base64 ciphertext and back with DES or AES. Each encryptor and its partner
 * decryptor rebuild the same key and initialization bytes on every call, so a value written by one
 * is read back by the other. Text becomes UTF-8 bytes, goes through a CryptoStream writing into a
 * MemoryStream, and leaves as Base64; decryption runs that path in reverse. The conversion methods
 * feed one algorithm's decryptor into the other's encryptor.
 */
namespace Telbebex.WarehouseProPhone.Windows.Security
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public static class Crypto
    {
        #region Des Crypting

        /// <summary>
        ///     Encryptor method (DES)
        /// </summary>
        /// <param name="text">Text to be encrypted</param>
        /// <returns>Encrypted text</returns>
        public static string DesEncryptor(string text)
        {
            var des = new DESCryptoServiceProvider();
            var plainTextBytes = Encoding.UTF8.GetBytes(text);
            var keyBytes = Encoding.UTF8.GetBytes("KEY_HERE");
            var ivBytes = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            var msEncrypt = new MemoryStream();
            // DES takes only an 8-byte key and 8-byte IV, so the key text must encode to exactly 8
            // UTF-8 bytes or CreateEncryptor throws.
            var csEncrypt = new CryptoStream(msEncrypt, des.CreateEncryptor(keyBytes, ivBytes), CryptoStreamMode.Write);
            csEncrypt.Write(plainTextBytes, 0, plainTextBytes.Length);
            // Writes the padded last block; without it that block never reaches the MemoryStream.
            // With the default padding, 5 plaintext bytes give 8 cipher bytes, while 8 give 16.
            csEncrypt.FlushFinalBlock();
            return Convert.ToBase64String(msEncrypt.ToArray());
        }

        /// <summary>
        ///     Decryptor method (DES)
        /// </summary>
        /// <param name="text">Text to be decrypted</param>
        /// <returns>Decrypted text</returns>
        public static string DesDecryptor(string text)
        {
            var des = new DESCryptoServiceProvider();
            // Throws FormatException if the input is not valid Base64.
            var cipherTextBytes = Convert.FromBase64String(text);
            var keyBytes = Encoding.UTF8.GetBytes("KEY_HERE");
            var ivBytes = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            var msDecrypt = new MemoryStream();
            var csDecrypt = new CryptoStream(msDecrypt, des.CreateDecryptor(keyBytes, ivBytes), CryptoStreamMode.Write);
            csDecrypt.Write(cipherTextBytes, 0, cipherTextBytes.Length);
            // Strips the padding and can throw CryptographicException when the ciphertext was made
            // with other key bytes or was cut short.
            csDecrypt.FlushFinalBlock();
            return Encoding.UTF8.GetString(msDecrypt.ToArray());
        }

        #endregion

        #region Aes Crypting

        /// <summary>
        ///     Encryptor method (AES)
        /// </summary>
        /// <param name="text">Text to be encrypted</param>
        /// <returns>Encrypted text</returns>
        public static string AesEncryptor(string text)
        {
            var aes = new AesCryptoServiceProvider();
            var plainTextBytes = Encoding.UTF8.GetBytes(text);
            var saltBytes = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            // The key and IV both come from this one derived byte stream, so the decryptor must
            // repeat the same text and salt to get the same bytes.
            var key = new Rfc2898DeriveBytes("KEY_HERE", saltBytes);
            var msEncrypt = new MemoryStream();
            // Key bytes are read before IV bytes: with the default 256-bit key, the first 32 bytes
            // form the key and the next 16 the IV. AesDecryptor must read them in the same order.
            aes.Key = key.GetBytes(aes.KeySize / 8);
            aes.IV = key.GetBytes(aes.BlockSize / 8);
            var csEncrypt = new CryptoStream(msEncrypt, aes.CreateEncryptor(), CryptoStreamMode.Write);
            csEncrypt.Write(plainTextBytes, 0, plainTextBytes.Length);
            csEncrypt.FlushFinalBlock();
            return Convert.ToBase64String(msEncrypt.ToArray());
        }

        /// <summary>
        ///     Decryptor method (AES)
        /// </summary>
        /// <param name="text">Text to be decrypted</param>
        /// <returns>Decrypted text</returns>
        public static string AesDecryptor(string text)
        {
            var aes = new AesCryptoServiceProvider();
            var cipherTextBytes = Convert.FromBase64String(text);
            var saltBytes = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            var key = new Rfc2898DeriveBytes("KEY_HERE", saltBytes);
            var msDecrypt = new MemoryStream();
            aes.Key = key.GetBytes(aes.KeySize / 8);
            aes.IV = key.GetBytes(aes.BlockSize / 8);
            var csDecrypt = new CryptoStream(msDecrypt, aes.CreateDecryptor(), CryptoStreamMode.Write);
            csDecrypt.Write(cipherTextBytes, 0, cipherTextBytes.Length);
            csDecrypt.FlushFinalBlock();
            return Encoding.UTF8.GetString(msDecrypt.ToArray());
        }
        #endregion
        /// <summary>
        /// Decrypt by using Des and reencrypt by Aes
        /// </summary>
        /// <param name="text">text to be converted</param>
        /// <returns>Converted text</returns>
        public static string ConvertDesToAes(string text)
        {
            // Input must be DesEncryptor output; the result is readable only by AesDecryptor.
            return AesEncryptor(DesDecryptor(text));
        }

        /// <summary>
        /// Decrypt by using Aes and reencrypt by Des
        /// </summary>
        /// <param name="text">text to be converted</param>
        /// <returns>Converted text</returns>
        public static string ConvertAesToDes(string text)
        {
            // Input must be AesEncryptor output; the result is readable only by DesDecryptor.
            return DesEncryptor(AesDecryptor(text));
        }
    }
}
