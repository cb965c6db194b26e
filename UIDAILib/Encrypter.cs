/*
 * Provides the cryptography for a UIDAI Pid block around one X.509 certificate: a random 32-byte
 * session key, RSA PKCS#1 v1.5 encryption of that key with the certificate's public key, AES-ECB
 * encryption with the session key, a SHA-256 digest, and the certificate's expiry day as an
 * identifier. The example program encrypts the Pid and then its hash with the same session key,
 * and the hash becomes the hmac.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace UIDAILib
{
    public class Encrypter
    {
        private X509Certificate2 certificate;

        public Encrypter(byte[] certificate)
        {
            this.certificate = new X509Certificate2(certificate);
        }

        public byte[] generateSessionKey()
        {
            // 32 bytes make a 256-bit AES key for encryptUsingSessionKey.
            byte[] sessionKey = new byte[32];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(sessionKey);
            }
            return sessionKey;
        }

        public byte[] encryptUsingPublicKey(byte[] data)
        {
            using (RSA rsa = certificate.GetRSAPublicKey())
            {
                return rsa.Encrypt(data, RSAEncryptionPadding.Pkcs1);
            }
        }

        public byte[] encryptUsingSessionKey(byte[] key, byte[] data)
        {
            using (Aes aes = Aes.Create())
            {
                // PKCS7 always pads up to the next multiple of 16 bytes, so a 32-byte SHA-256 hash
                // encrypts to 48 bytes.
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = key;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    return encryptor.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }

        public byte[] generateSha256Hash(byte[] data)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                return sha256.ComputeHash(data);
            }
        }

        public string getCertificateIdentifier()
        {
            // NotAfter is in local time, so the identifier is the local expiry day as yyyyMMdd.
            return certificate.NotAfter.ToString("yyyyMMdd");
        }
    }
}
