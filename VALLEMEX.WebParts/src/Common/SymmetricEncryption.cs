/*
 * Encrypts a string to Base64 text and decrypts it back, using AES with a key and IV derived from
 * the passphrase and salt constants through Rfc2898DeriveBytes. Encrypt and Decrypt repeat the
 * same setup, so Decrypt reverses Encrypt only while both share the same constants, sizes,
 * derivation order and UTF-16 text encoding. Decrypt first checks its input with the private
 * IsBase64 extension.
 */
namespace VALLEMEX.WebParts.Common
{
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System;
    using System.Text.RegularExpressions;

    public static class SymmetricEncryption
    {
        /// <summary>
        /// Passphrase for key derivation; changing it or the salt makes all previously encrypted
        /// text undecryptable.
        /// </summary>
        private const string _key = "REPLACE_WITH_ENCRYPTION_KEY";

        private const string _salt = "REPLACE_WITH_ENCRYPTION_SALT";

        /// <summary>
        /// Encrypts the specified string.
        /// </summary>
        /// <param name="text">The text to encrypt.</param>
        /// <returns>Encrypted string</returns>
        public static string Encrypt(string text)
        {
            using (var cipher = new AesManaged())
            {
                // One derived-bytes stream supplies the key and then the IV, so the Key assignment
                // must stay before the IV assignment here and in Decrypt.
                var rfc2898DeriveBytes = new Rfc2898DeriveBytes(
                    _key,
                    Encoding.UTF8.GetBytes(_salt));
                // AES allows only a 128-bit block, so this gives 128; the key size is taken from
                // the same list, giving a 16-byte key and a 16-byte IV.
                cipher.BlockSize = cipher.LegalBlockSizes[0].MaxSize;
                cipher.KeySize = cipher.LegalBlockSizes[0].MaxSize;
                cipher.Key = rfc2898DeriveBytes.GetBytes(cipher.KeySize / 8);
                cipher.IV = rfc2898DeriveBytes.GetBytes(cipher.BlockSize / 8);

                ICryptoTransform encryptTransform = cipher.CreateEncryptor();
                byte[] plainText;

                using (
                    var encryptStream = new MemoryStream()
                    )
                {
                    using (
                        var encryptor = new CryptoStream(
                            encryptStream, encryptTransform, CryptoStreamMode.Write)
                        )
                    {
                        // UTF-16 bytes, matching Encoding.Unicode in Decrypt. Example: "abc"
                        // becomes 6 bytes, which the cipher pads to one 16-byte block, and Base64
                        // renders that as 24 characters.
                        plainText = Encoding.Unicode.GetBytes(text);
                        encryptor.Write(plainText, 0, plainText.Length);
                        // Emits the final padded block; without it the last block would be missing
                        // when ToArray reads the stream.
                        encryptor.FlushFinalBlock();   
                    }

                    // Read after the CryptoStream has been disposed, which works because
                    // MemoryStream.ToArray is allowed on a closed stream.
                    byte[] encryptBytes = encryptStream.ToArray();
                    return Convert.ToBase64String(encryptBytes);
                }
            }
        }

        /// <summary>
        /// Decrypts the specified string.
        /// </summary>
        /// <param name="base64EncodedInput">The encrypted string.</param>
        /// <returns>Decrypted string</returns>
        public static string Decrypt(string base64EncodedInput)
        {
            if (!base64EncodedInput.IsBase64())
            {
                throw new System.ArgumentException("Input string must be in base64 format.", "base64EncodedInput");
            }

            using (var cipher = new AesManaged())
            {
                var rfc2898DeriveBytes = new Rfc2898DeriveBytes(
                    _key,
                    Encoding.UTF8.GetBytes(_salt));
                cipher.BlockSize = cipher.LegalBlockSizes[0].MaxSize;
                cipher.KeySize = cipher.LegalBlockSizes[0].MaxSize;
                cipher.Key = rfc2898DeriveBytes.GetBytes(cipher.KeySize / 8);
                cipher.IV = rfc2898DeriveBytes.GetBytes(cipher.BlockSize / 8);

                using (
                    ICryptoTransform decryptTransform = cipher.CreateDecryptor())
                {
                    using (
                        var decryptStream = new MemoryStream()
                        )
                    {
                        using (
                            var decryptor = new CryptoStream(
                                decryptStream, decryptTransform, CryptoStreamMode.Write)
                            )
                        {
                            byte[] encryptedInputBytes = Convert.FromBase64String(base64EncodedInput);
                            decryptor.Write(encryptedInputBytes, 0, encryptedInputBytes.Length);
                            // Strips the padding; a wrong key or damaged ciphertext typically
                            // fails here with CryptographicException.
                            decryptor.FlushFinalBlock();    
                        }
                        byte[] decryptedBytes = decryptStream.ToArray();
                        return Encoding.Unicode.GetString(decryptedBytes, 0, decryptedBytes.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Applies three checks in order: length divisible by 4, then a regex, then a real decode.
        /// The regex matches any character outside the set, an '=' followed by a non-'=', or three
        /// or more trailing '='; any match means invalid, so "QU=J" fails. The set also admits '-',
        /// which Convert rejects, so the decode step catches it. An empty string passes all three
        /// checks.
        /// </summary>
        private static bool IsBase64(this string input)
        {
            if (input.Length % 4 != 0)
            {
                return false;
            }

            var caseSensitiveBase64TextPattern = @"[^-A-Za-z0-9+/=]|=[^=]|={3,}$";
            var regex = new Regex(caseSensitiveBase64TextPattern);
            if (regex.Match(input).Success)
            {
                return false;
            }

            try
            {
                var stream = new MemoryStream(Convert.FromBase64String(input));
                return true;
            }
            catch(Exception ex)
            {
                return false;
            }
        }
    }
}
