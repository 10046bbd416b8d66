/*
 * Reads and writes string and multi-string values under one subkey of HKEY_LOCAL_MACHINE, named by
 * KeyName, whose default text matches CV.RegKeyName. Each method opens the key, performs one
 * operation and closes it again, so no handle is held between calls. GetRegistryEx first calls
 * CheckRegistry, which replaces a value stored as a plain string with an empty multi-string, so
 * the reader always gets a string array or null.
 */
using System;
using Microsoft.Win32;

namespace SQLServerTaskCon
{
    /// <summary>
    /// Windowsレジストリ操作クラス
    /// </summary>
    public class WinRegistry
    {
        /// <summary>
        /// HKEY_LOCAL_MACHINE直下のレジストリキー
        /// </summary>
        private string rKeyName = @"Software\\SQLServerTask\\";

        public WinRegistry()
        {
        }

        /// <summary>
        /// HKEY_LOCAL_MACHINE直下のレジストリキー
        /// </summary>
        public string KeyName
        {
            get { return rKeyName; }
            set { rKeyName = value; }
        }

        /// <summary>
        /// レジストリ書込み
        /// </summary>
        /// <param name="rGetValueName"></param>
        /// <param name="Value"></param>
        public void SetRegistry(string rGetValueName, string Value)
        {
            try
            {
                // CreateSubKey opens the key for writing or creates it first, so the first write
                // works even when the key is absent; writing under HKEY_LOCAL_MACHINE normally
                // needs administrator rights.
                RegistryKey rk = Registry.LocalMachine.CreateSubKey(KeyName);
                rk.SetValue(rGetValueName, Value, RegistryValueKind.String);
                rk.Close();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// レジストリ書込み(拡張)
        /// </summary>
        /// <param name="rGetValueName"></param>
        /// <param name="Values"></param>
        public void SetRegistryEx(string rGetValueName, string[] Values)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.CreateSubKey(KeyName);
                // Stores the array as REG_MULTI_SZ; an empty array gives an empty list value.
                rk.SetValue(rGetValueName, Values, RegistryValueKind.MultiString);
                rk.Close();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// レジストリ読込み
        /// </summary>
        /// <param name="rGetValueName"></param>
        /// <returns></returns>
        public string GetRegistry(string rGetValueName)
        {
            string rValue = null;
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(rKeyName);
                // A missing key returns null instead of throwing; a missing value also gives null,
                // and the cast throws if the stored value is not a string, such as a multi-string.
                if (rk == null) return null;
                try
                {
                    rValue = (string)rk.GetValue(rGetValueName);
                }
                finally
                {
                    // The finally closes the key even when the cast throws.
                    rk.Close();
                }
                return rValue;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// レジストリ読込みex
        /// </summary>
        /// <param name="rGetValueName"></param>
        /// <returns></returns>
        public string[] GetRegistryEx(string rGetValueName)
        {
            string[] rValue = null;
            try
            {
                // CheckRegistry may rewrite the value first; false means the key does not exist.
                if (!CheckRegistry(rGetValueName))
                {
                    return null;
                }
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(KeyName);
                // After CheckRegistry, a plain string value has become an empty array, so this
                // cast succeeds; a missing value comes back as null.
                rValue = (string[])rk.GetValue(rGetValueName);
                rk.Close();
                return rValue;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 指定されたキーが存在するか、またタイプがStringである場合には
        /// MultiStringに書き換え
        /// </summary>
        /// <param name="rGetValueName">キー名</param>
        /// <returns>true:書き換え、false:処理なし</returns>
        public bool CheckRegistry(string rGetValueName)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(KeyName, true);
                // キーがまだなければ、値もない
                if (rk == null) return false;
                // The second argument is what GetValue returns when the value is absent; it is a
                // RegistryValueKind, not a string, so an absent value skips the rewrite below and
                // the method returns true.
                object objTemp = rk.GetValue(rGetValueName, RegistryValueKind.ExpandString);
                rk.Close();
                Type t1 = objTemp.GetType();
                // A string value is deleted and recreated as an empty REG_MULTI_SZ, so its old
                // text is lost; for example, "abc" becomes an empty list.
                if (t1.ToString() == "System.String")
                {
                    // 違うタイプになっているので作り直す
                    RegistryKey rk1 = Registry.LocalMachine.OpenSubKey(KeyName, true);
                    rk1.DeleteValue(rGetValueName, false);
                    rk1.Close();
                    string[] astrList = new string[] { };
                    RegistryKey rk2 = Registry.LocalMachine.CreateSubKey(KeyName);
                    rk2.SetValue(rGetValueName, astrList, RegistryValueKind.MultiString);
                    rk2.Close();
                    return true;
                }
                else if (t1.ToString() == "REG_MULTI_SZ")
                {
                }
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// レジストリ削除
        /// </summary>
        /// <param name="rGetValueName"></param>
        /// <returns></returns>
        public bool DeleteRegistry(string rGetValueName)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(KeyName, true);
                // This overload throws when the value does not exist, so true is returned only
                // after an actual deletion.
                rk.DeleteValue(rGetValueName);
                rk.Close();
                return true;
            }
            catch
            {
                throw;
            }
        }
    }
}
