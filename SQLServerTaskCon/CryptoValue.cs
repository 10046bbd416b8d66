/*
 * Encrypts and decrypts strings with Rijndael, using a key and IV derived from a password by
 * Rfc2898DeriveBytes with a fixed salt and 1000 iterations. EncryptString turns the text into
 * UTF-8 bytes, encrypts them, and then Base64-encodes and URL-encodes the result; DecryptString
 * undoes those steps in reverse order. The salt and iteration count are fixed, so the same
 * password always gives the same key and IV. Text encrypted once can therefore be decrypted later,
 * and equal plaintexts give equal ciphertexts, which lets callers compare encrypted values.
 */
using System;
using System.Text;
using System.Web;
using System.Security.Cryptography;

namespace SQLServerTaskCon
{
    /// <summary>
    /// パスワード暗号化・復号クラス
    /// </summary>
    public class CryptoValue
    {
        public CryptoValue()
        {
        }

        /// <summary>
        ///  暗号化
        /// </summary>
        /// <param name="sourceString">AESで暗号化する文字列</param>
        /// <param name="password">暗号化、復号化に用いるパスワード</param>
        /// <returns>暗号化された文字列</returns>
        public string EncryptString(string sourceString, string password)
        {
            try
            {
                // An empty text or an empty password returns an empty string without encrypting; a
                // null argument passes these checks and fails inside the try instead.
                if (sourceString == "")
                {
                    return "";
                }
                if (password == "")
                {
                    return "";
                }
                //RijndaelManagedオブジェクトを作成
                RijndaelManaged rijndael = new RijndaelManaged();

                // KeySize and BlockSize are given in bits (256 and 128 by default for
                // RijndaelManaged), so the derivation produces a 32-byte key and a 16-byte IV.
                byte[] key, iv;
                //パスワードから共有キーと初期化ベクタを作成
                GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
                rijndael.Key = key;
                rijndael.IV = iv;

                //文字列をバイト配列に変換する
                byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(sourceString);

                //対称暗号化オブジェクトの作成
                ICryptoTransform encryptor = rijndael.CreateEncryptor();
                byte[] encBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
                encryptor.Dispose();

                //バイト配列を文字列に変換して返す
                string result = Convert.ToBase64String(encBytes);

                //暗号化文字列をURLエンコード
                result = HttpUtility.UrlEncode(result);

                // The result is Base64 text with '+', '/' and '=' percent-escaped by UrlEncode;
                // DecryptString must URL-decode before it Base64-decodes.
                return result;
            }
            catch (Exception ex)
            {
                // Rewrapping copies the message and keeps the original exception as
                // InnerException.
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// パスワードから共有キーと初期化ベクタを生成する
        /// </summary>
        /// <param name="password">基づになるパスワード</param>
        /// <param name="keySize">共有キーのサイズ（ビット）</param>
        /// <param name="key">作成された共有キー</param>
        /// <param name="blockSize">初期化ベクタのサイズ（ビット）</param>
        /// <param name="iv">作成された初期化ベクタ</param>
        private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
        {
            try
            {
                //パスワードから共有キーと初期化ベクタを作成する
                //saltを決める
                byte[] salt = System.Text.Encoding.UTF8.GetBytes("SALT_PLACEHOLDER");
                //Rfc2898DeriveBytesオブジェクトを作成する
                System.Security.Cryptography.Rfc2898DeriveBytes deriveBytes =
                    new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt);
                //反復処理回数を指定する デフォルトで1000回
                deriveBytes.IterationCount = 1000;
                //共有キーと初期化ベクタを生成する
                key = deriveBytes.GetBytes(keySize / 8);
                // The IV is taken from the bytes that follow the key in the same derivation
                // stream, so swapping these two calls would change both values and stop earlier
                // output from decrypting.
                iv = deriveBytes.GetBytes(blockSize / 8);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        ///  復号化
        /// </summary>
        /// <param name="sourceString"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public string DecryptString(string sourceString, string password)
        {
            try
            {
                // Same empty-input shortcut as EncryptString, so an empty stored value decrypts to
                // an empty string.
                if (sourceString == "")
                {
                    return "";
                }
                if (password == "")
                {
                    return "";
                }
                //RijndaelManagedオブジェクトを作成
                RijndaelManaged rijndael = new RijndaelManaged();

                byte[] key, iv;
                //パスワードから共有キーと初期化ベクタを作成
                GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
                rijndael.Key = key;
                rijndael.IV = iv;

                //URLデコード
                string strResult = HttpUtility.UrlDecode(sourceString);

                //文字列をバイト配列に戻す
                byte[] decStrBytes = Convert.FromBase64String(strResult);

                //対称暗号化オブジェクトの作成
                ICryptoTransform decryptor = rijndael.CreateDecryptor();
                // TransformFinalBlock also strips the padding; a wrong password or damaged text
                // typically throws CryptographicException here, and the catch rewraps it.
                byte[] trgBytes = decryptor.TransformFinalBlock(decStrBytes, 0, decStrBytes.Length);
                decryptor.Dispose();

                //バイト配列を文字列に戻して返す
                return System.Text.Encoding.UTF8.GetString(trgBytes);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }
    }
}
