/*
 * Encrypts strings to base64 and back with AES, using a key and IV derived by PBKDF2 from the two
 * constants below. Encrypt and Decrypt repeat the same derivation in the same order, so they reach
 * the same key and IV and each reverses the other. Decrypt screens its input with IsBase64 first,
 * and both sides treat text as UTF-16.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace VALLEMEX.WebParts.Common
{
    public static class SymmetricEncryption
    {
        private const string _key = "<encryption-passphrase>";

        private const string _salt = "<encryption-salt>";

        public static string Encrypt(string text)
        {
            using (Aes myAes = new AesManaged())
            {
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(_key, Encoding.UTF8.GetBytes(_salt)); 
                // LegalBlockSizes[0].MaxSize is 128 for AES, so both the block size and the key
                // size become 128 bits.
                myAes.BlockSize = myAes.LegalBlockSizes[0].MaxSize;
                myAes.KeySize = myAes.LegalBlockSizes[0].MaxSize;
                // Key takes the first 16 derived bytes and IV the next 16; Decrypt must request
                // them in this order and size to get the same pair.
                myAes.Key = key.GetBytes(myAes.KeySize / 8);
                myAes.IV = key.GetBytes(myAes.BlockSize / 8);

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = myAes.CreateEncryptor();

                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    byte[] resultArray;
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        // UTF-16 gives two bytes per character: "abc" becomes 6 bytes, which PKCS7
                        // padding fills to one 16-byte block, or 24 base64 characters.
                        resultArray = Encoding.Unicode.GetBytes(text);
                        csEncrypt.Write(resultArray, 0, resultArray.Length);
                        csEncrypt.FlushFinalBlock();
                    }

                    // Disposing the CryptoStream closed msEncrypt, but ToArray still returns a
                    // closed MemoryStream's bytes.
                    var encryptedValue = msEncrypt.ToArray();

                    // With a fixed key and IV, equal text always gives equal output.
                    return Convert.ToBase64String(encryptedValue);
                }
            }

        }

        public static string Decrypt(string base64EncodedInput)
        {
            // A null input throws on input.Length inside IsBase64 rather than here.
            if (!IsBase64(base64EncodedInput))
            {
                throw new ArgumentException("Input string must be in base64 format.", "base64EncodedInput");
            }

            using (AesManaged myAes = new AesManaged())
            {
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(_key, Encoding.UTF8.GetBytes(_salt)); 
                myAes.BlockSize = myAes.LegalBlockSizes[0].MaxSize;
                myAes.KeySize = myAes.LegalBlockSizes[0].MaxSize;
                myAes.Key = key.GetBytes(myAes.KeySize / 8);
                myAes.IV = key.GetBytes(myAes.BlockSize / 8);

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = myAes.CreateDecryptor();

                // Create the streams used for decryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    byte[] resultArray;
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, decryptor, CryptoStreamMode.Write))
                    {
                        resultArray = (Convert.FromBase64String(base64EncodedInput));
                        csEncrypt.Write(resultArray, 0, resultArray.Length);
                        // Strips the PKCS7 padding; input from another key or a truncated
                        // ciphertext can make this throw CryptographicException.
                        csEncrypt.FlushFinalBlock();
                    }

                    byte[] decodedBytes = msEncrypt.ToArray();
                    
                    return Encoding.Unicode.GetString(decodedBytes, 0, decodedBytes.Length);
                }
            }
        }

        /// <summary>
        /// Returns false at the first failed check: length, pattern, then trial decode.
        /// </summary>
        static bool IsBase64(this string input)
        {
            // Length of input should be multiple of 4
            if (input.Length % 4 != 0)
            {
                return false;
            }
     
            // Use Regular Expressions to match valid base64 strings.
            // The equal sign (=), adds some fine-tuning to the regular expression 
            // to avoid matching foobar or weff.=blah as a valid base64 string.
            var validBase64 = new Regex(@"[^-A-Za-z0-9+/=]|=[^=]|={3,}$");
            // A match is a bad spot: a character outside the set, '=' followed by another
            // character, or three or more trailing '='; "ab=c" matches at "=c".
            if (validBase64.Match(input).Success)
            {
                return false;
            }

            // Try to convert from base64
            try
            {
                // FromBase64String throws FormatException for anything the pattern missed.
                var memoryStream = new MemoryStream(Convert.FromBase64String(input));
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
