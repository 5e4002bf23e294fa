/*
 * Uses Windows DPAPI through ProtectedData with LocalMachine scope to keep byte data encrypted in
 * files, plus helpers that move strings into and out of SecureString. WriteEncryptDataToFile
 * creates new 16-byte random entropy for every write, encrypts with it and returns it through an
 * out parameter. ReadDecryptDataFromFile recovers the data only when given that same entropy, so
 * the caller has to keep it. The file helpers report failure as false or null instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace GamingCenter
{
    public class ProtectedDataLib
    {
        /// <summary>
        /// 把一個string轉換成SecureString並且回傳它.
        /// </summary>
        public static SecureString ToSecureString(string input)
        {
            // A null input gives null, not an empty SecureString; a non-null result is read-only
            // after MakeReadOnly.
            if(input == null)
            {
                return null;
            }

            SecureString secure = new SecureString();

            foreach (char c in input)
            {
                secure.AppendChar(c);
            }

            secure.MakeReadOnly();
            return secure;
        }

        /// <summary>
        /// 解密SecureString
        /// </summary>
        public static string ToUnsecureString(SecureString input)
        {
            // A null input returns an empty string, so callers cannot tell null from empty; a
            // failed conversion also yields an empty string.
            if(input == null)
            {
                return String.Empty;
            }

            string returnValue = String.Empty;
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(input);
                returnValue = Marshal.PtrToStringBSTR(ptr);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Zeroes and frees the unmanaged BSTR copy even when conversion threw.
                System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(ptr);
            }

            return returnValue;
        }

        /// <summary>
        /// 讀取已被加密的檔案，並且解密.
        /// </summary>
        public static byte[] ReadDecryptDataFromFile(string filepath, byte[] entropy)
        {
            // The whole file is one encrypted blob, its length taken from FileInfo and cast to
            // int. Wrong entropy, a file written on another machine, a missing file or any other
            // exception all end in null.
            try
            {
                FileInfo fileOnDisk = new FileInfo(filepath);
                byte[] decryptedData;
                using (FileStream fileStream = new FileStream(filepath, FileMode.Open))
                {
                    decryptedData = DecryptDataFromStream(entropy, DataProtectionScope.LocalMachine, fileStream, (int)fileOnDisk.Length);
                }

                return decryptedData;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// 加密檔案並且寫入到硬碟中.
        /// </summary>
        public static bool WriteEncryptDataToFile(string filepath, byte[] toEncrypt, out byte[] entropy)
        {
            // FileMode.Create below replaces an existing file. On success entropy holds the 16
            // bytes ReadDecryptDataFromFile will need; if the file cannot be opened it stays null
            // and false is returned.
            entropy = null;

            try
            {
               
                using (FileStream fileStream = new FileStream(filepath, FileMode.Create))
                {
                    entropy = CreateRandomEntropy();
                    EncryptDataToStream(toEncrypt, entropy, 
                        DataProtectionScope.LocalMachine, fileStream);
                }

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        public static byte[] CreateRandomEntropy()
        {
            // Create a byte array to hold the random value. 
            byte[] entropy = new byte[16];

            // Create a new instance of the RNGCryptoServiceProvider. 
            // Fill the array with a random value. 
            new RNGCryptoServiceProvider().GetBytes(entropy);

            // Return the array.
            return entropy;
        }

        /// <summary>
        /// 將Buffer內容加密並且寫入到S中.
        /// </summary>
        public static int EncryptDataToStream(byte[] Buffer, byte[] Entropy, 
            DataProtectionScope Scope, Stream S)
        {
            // Returns -1 for a null or empty buffer or entropy or a null stream, 0 when the stream
            // is not writable, and otherwise the number of encrypted bytes written.
            if (Buffer == null || Buffer.Length <= 0 ||
                Entropy == null || Entropy.Length <= 0 ||
                S == null)
            {
                return -1;
            }

            int length = 0;
            byte[] encryptedData = ProtectedData.Protect(Buffer, Entropy, Scope);
            if (S.CanWrite && encryptedData != null)
            {
                S.Write(encryptedData, 0, encryptedData.Length);
                length = encryptedData.Length;
            }

            return length;
        }

        /// <summary>
        /// 回傳解密過後的byte[]
        /// </summary>
        public static byte[] DecryptDataFromStream(byte[] Entropy, DataProtectionScope Scope, Stream S, int Length)
        {
            // Returns null for a null stream, non-positive length, null or empty entropy, or an
            // unreadable stream.
            if(S == null || Length <= 0 ||
                Entropy == null || Entropy.Length <= 0)
            {
                return null;
            }

            byte[] inBuffer = new byte[Length];
            byte[] outBuffer;

            if (S.CanRead)
            {
                // A single Read fills the buffer. Unprotect throws on wrong entropy or scope, and
                // that exception is not caught here.
                S.Read(inBuffer, 0, Length);
                outBuffer = ProtectedData.Unprotect(inBuffer, Entropy, Scope);
            }
            else
            {
                return null;
            }

            return outBuffer;
        }
    }
}
