using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace ElreTec.Controller
{
    /// <summary>
    /// Symmetric protection of the secrets the program stores (the e-mail account, the cloud login,
    /// the Wi-Fi password of a connectivity config). AES-256 in CBC mode with a fresh random IV in
    /// front of every cipher text. The files sit in the common program folder that every user of the
    /// machine reads, so the key is the program's own and not tied to a user (Helpers.EncryptString
    /// is the per-user DPAPI variant).
    /// </summary>
    public static class Crypto
    {
        private static readonly byte[] _salt = Encoding.ASCII.GetBytes("ElreTec stored secrets");
        private static readonly byte[] _key = new Rfc2898DeriveBytes("Sound level meter settings key", _salt, 10000).GetBytes(32);

        /// <summary>
        /// Encrypts the text; the result is the IV followed by the cipher text.
        /// </summary>
        public static byte[] Encrypt(string plain)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = _key;
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] raw = Encoding.UTF8.GetBytes(plain ?? "");
                        cs.Write(raw, 0, raw.Length);
                    }
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Inverse of Encrypt. Null or empty input (a config without a password) gives "".
        /// </summary>
        public static string Decrypt(byte[] cipher)
        {
            if (cipher == null || cipher.Length == 0)
                return "";

            using (Aes aes = Aes.Create())
            {
                aes.Key = _key;
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(cipher, iv, iv.Length);
                aes.IV = iv;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(cipher, iv.Length, cipher.Length - iv.Length);
                    }
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Writes obj as XML of the given type and encrypts that text.
        /// </summary>
        public static byte[] SerializeAndEncrypt(object obj, Type type)
        {
            using (StringWriter sw = new StringWriter())
            {
                new XmlSerializer(type).Serialize(sw, obj);
                return Encrypt(sw.ToString());
            }
        }

        /// <summary>
        /// Inverse of SerializeAndEncrypt.
        /// </summary>
        public static object DecryptAndDeserialize(Type type, byte[] raw)
        {
            using (StringReader sr = new StringReader(Decrypt(raw)))
            {
                return new XmlSerializer(type).Deserialize(sr);
            }
        }
    }
}
