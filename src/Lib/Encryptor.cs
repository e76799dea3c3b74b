/*
 * Encrypts and decrypts strings with Rijndael, using a key and an IV both taken from the SHA-384
 * hash of a phrase, and carries ciphertext as Base64 text. Setting Phrase, which the constructor
 * does, rebuilds the key and IV that both methods read.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DialogueEngine.Lib
{
    public class Encryptor
    {
        public string Phrase
        {
            set
            {
                _Phrase = value;
                GenerateKey(value);
            }
        }

        private string _Phrase = "";
        private byte[] _IV;
        private byte[] _Key;

        public Encryptor(string SecretPhrase)
        {
            
            Phrase = SecretPhrase;
        }

        public string Enc(string EncryptValue)
        {
            // Null and empty input both give an empty string, and Dec does the same, so the pair
            // round-trips empty text without using the cipher.
            if (String.IsNullOrEmpty(EncryptValue))
                return "";

            byte[] EncryptBuffer = Encoding.UTF8.GetBytes(EncryptValue);
            SymmetricAlgorithm rm = Rijndael.Create();
            rm.Key = _Key;
            rm.IV = _IV;
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, rm.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(EncryptBuffer, 0, EncryptBuffer.Length);
            // Closing the CryptoStream flushes the final padded block into ms, so reading ms
            // before this point would miss that block.
            cs.Close();
            return Convert.ToBase64String(ms.ToArray());
        }

        public string Dec(string DecryptValue)
        {
            if (String.IsNullOrEmpty(DecryptValue))
                return "";

            // Text that is not valid Base64 throws FormatException here.
            byte[] DecryptBuffer = Convert.FromBase64String(DecryptValue);
            SymmetricAlgorithm rm = Rijndael.Create();
            rm.Key = _Key;
            rm.IV = _IV;
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, rm.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(DecryptBuffer, 0, DecryptBuffer.Length);
            cs.Close();
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        private void GenerateKey(string SecretPhrase)
        {
            _Key = new byte[24];
            _IV = new byte[16];
            byte[] PhraseBuffer = Encoding.ASCII.GetBytes(SecretPhrase);
            SHA384Managed shaM = new SHA384Managed();
            shaM.ComputeHash(PhraseBuffer);
            byte[] hash = shaM.Hash;
            // SHA-384 yields 48 bytes. Bytes 0 to 23 form the 192-bit key and bytes 24 to 39 the
            // 128-bit IV, and the last 8 are not used.
            for (int i = 0; i < 24; i++)
            {
                _Key[i] = hash[i];
            }
            for (int i = 24; i < 40; i++)
            {
                _IV[i - 24] = hash[i];
            }

        }
    }
}
