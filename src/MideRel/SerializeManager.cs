/*
 * Saves and loads player profiles through Steam Remote Storage as encrypted JSON.
 * StoreObjectToFile turns a ProfileBase into compact JSON, encrypts it with DES under a key
 * derived from the built-in password and salt, and writes the Base64 text as ASCII bytes. Loading
 * takes two steps: GetFileContent reads the raw text and hands it to a callback, then
 * LoadObjectFromFile decrypts it and parses it into the requested type. Callbacks run
 * synchronously inside each call, and Exists and Delete wrap the matching Steam calls.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace MideRel
{
    public class SerializeManager
    {
        private static SerializeManager instance;

        private System.Action SaveResult;

        private System.Action SaveFailed;

        private System.Action<string> loadResult;

        /// <summary>
        /// PBKDF2 iteration count for the DES key; changing it changes the key, so earlier saves
        /// would fail to decrypt and load as default.
        /// </summary>
        private const int Iterations = 555;

        /// <summary>
        /// Password for key derivation; changing it likewise leaves earlier saves undecryptable.
        /// </summary>
        private static string strPassword = "PASSWORD_PLACEHOLDER";

        /// <summary>
        /// Its UTF-8 bytes act as both PBKDF2 salt and DES IV and are written unencrypted as the
        /// file's prefix; Decrypt reads back a prefix of the same length.
        /// </summary>
        private static string strSalt = "SALT_PLACEHOLDER"; 

        private SerializeManager() { }

        /// <summary>
        /// Created on first access; the private constructor allows no other instances.
        /// </summary>
        public static SerializeManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SerializeManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Stores the callbacks, then runs result right after the write whether or not FileWrite
        /// reported success.
        /// </summary>
        public void StoreObjectToFile(ProfileBase serializableObject, string fileName, Action result, Action failed, string description = null)
        {
            SaveResult = result;
            SaveFailed = failed;

            bool prettyJsonFile = false;
            string stringObjectJson = UnityEngine.JsonUtility.ToJson(serializableObject, prettyJsonFile);
            stringObjectJson = Encrypt(stringObjectJson);

            // Encrypt's Base64 output is ASCII text, so this encoding keeps it byte for byte.
            byte[] fileContentBytes = Encoding.ASCII.GetBytes(stringObjectJson);

            bool written = Steamworks.SteamRemoteStorage.FileWrite(fileName, fileContentBytes, fileContentBytes.Length);

            Debug.Log("Steam save: " + written);

            if (SaveResult != null)
            {
                SaveResult();
            }
        }

        public T LoadObjectFromFile<T>(string content)
        {
            // Decrypt returns its input unchanged on failure, so unencrypted JSON still parses
            // here; if parsing throws, default(T) is returned.
            content = Decrypt(content);
            try
            {
                return UnityEngine.JsonUtility.FromJson<T>(content);
            }
            catch
            {
                return default;
            }
        }

        public void GetFileContent(string fileName, Action<string> result)
        {
            loadResult = result;

            // The buffer is sized from GetFileSize, and only the bytes that FileRead reports are
            // decoded.
            int fileSize = Steamworks.SteamRemoteStorage.GetFileSize(fileName);
            var fileContentBytes = new byte[fileSize];
            int readBytes = Steamworks.SteamRemoteStorage.FileRead(fileName, fileContentBytes, fileSize);
            string fileContent = Encoding.ASCII.GetString(fileContentBytes, 0, readBytes);

            if (loadResult != null)
            {
                loadResult(fileContent);
            }
        }

        /// <summary>
        /// Reports the result synchronously as a SaveFileExists value; result must not be null.
        /// </summary>
        public void Exists(string path, Action<SaveFileExists> result)
        {
            bool fileExists = Steamworks.SteamRemoteStorage.FileExists(path);

            if (fileExists)
                result(SaveFileExists.Exists);
            else
                result(SaveFileExists.NotExists);
        }

        public void SlotDesc(string path, Action<string, bool> actionResult)
        {
        }

        public void Delete(string path, Action result)
        {
            // result is optional and runs after the delete call whatever its outcome.
            Steamworks.SteamRemoteStorage.FileDelete(path);

            if (result != null)
            {
                result();
            }
        }

        /// <summary>
        /// Output is Base64 of the salt bytes followed by the DES ciphertext of the UTF-8 text; on
        /// any exception the plain text is returned unchanged.
        /// </summary>
        static private string Encrypt(string strPlain)
        {
            try
            {
                DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();

                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(strPassword, GetIV(), Iterations);

                // DES takes an 8-byte key, derived here from the password with the salt bytes.
                byte[] bytKey = pdb.GetBytes(8);
                using (MemoryStream lmsOutPut = new MemoryStream())
                {
                    // Create Write a stream to write the encrypted data to a stream 
                    using (CryptoStream lcsEncryptedStream = new CryptoStream(lmsOutPut, cryptoProvider.CreateEncryptor(bytKey, GetIV()), CryptoStreamMode.Write))
                    {
                        // Written straight to the underlying stream, so it lands before any
                        // ciphertext and stays unencrypted.
                        lmsOutPut.Write(GetIV(), 0, GetIV().Length);

                        byte[] bytInput = Encoding.UTF8.GetBytes(strPlain);

                        lcsEncryptedStream.Write(bytInput, 0, bytInput.Length);
                        lcsEncryptedStream.FlushFinalBlock();

                        // Read after FlushFinalBlock so the padded last block is included.
                        return Convert.ToBase64String(lmsOutPut.ToArray());
                    }
                }
            }
            catch (Exception exp)
            {
                Debug.LogWarning("Encrypt Exception: " + exp);
                return strPlain;
            }
        }

        static private byte[] GetIV()
        {
            return Encoding.UTF8.GetBytes(strSalt);
        }

        /// <summary>
        /// Reverses Encrypt; if any step throws, the input string comes back unchanged.
        /// </summary>
        static private string Decrypt(string strEncript)
        {
            try
            {
                byte[] bytValue = Convert.FromBase64String(strEncript);

                using (MemoryStream lmsInput = new MemoryStream(bytValue))
                {
                    DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();

                    byte[] IVData = GetIV();
                    // Overwrites the fresh salt copy with the file's unencrypted prefix, which
                    // then serves as PBKDF2 salt and IV; the stream is left at the first
                    // ciphertext byte.
                    lmsInput.Read(IVData, 0, IVData.Length);

                    Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(strPassword, IVData, Iterations);

                    byte[] bytKey = pdb.GetBytes(8);
                    using (CryptoStream lcsDecryptedStream = new CryptoStream(lmsInput, cryptoProvider.CreateDecryptor(bytKey, IVData), CryptoStreamMode.Read))
                    {
                        using (StreamReader lsrDecryptedStream = new StreamReader(lcsDecryptedStream))
                        {
                            return lsrDecryptedStream.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Debug.LogWarning("Decrypt Exception: " + exp);
                return strEncript;
            }
        }
    }
}
