/*
 * Gathers the constants shared by the program: names of helper files and of the intermediate table
 * and database, size limits for splitting and buffering, the word given to CryptoValue for
 * password encryption, two separators, and the registry key and value names that WinRegistry looks
 * up. DBEasyCopy reads TimeOut and DeleteRemoteBak through these names.
 */
using System;

namespace SQLServerTaskCon
{
    /// <summary>
    /// 定数
    /// </summary>
    public class CV
    {
        public const string ApplicationName = "SQLServerTaskCon.exe";
        // 中継テーブルの名前
        public const string TempTable = "TempBackup";
        // 中継データベースの名前
        public const string TempDataBase = "TempBackup";
        // .fmtファイル
        public const string FMTFileName = "import.fmt";
        // 分割コマンドのファイル名
        public const string DivideFileName = "divide.exe";
        // 分割のデフォルトサイズ
        public const Int64 DefaultDivideSize = 2000000000;	// 2GB
        // バッファのサイズ
        public const Int32 BufferSize = 1024 * 1024 * 8;	// 8MB
        // 結合コマンドファイル名
        public const string JointFileName = "joint.exe";

        // 暗号化・復号キー
        public const string CryptoWord = "CRYPTO_WORD_PLACEHOLDER";

        public const string Sep1 = "/";
        public const string Sep2 = ":";

        /// <summary>
        /// Verbatim string, so each doubled backslash stays two characters; the text is identical
        /// to WinRegistry's default rKeyName, so both point at the same key.
        /// </summary>
        public const string RegKeyName = @"Software\\SQLServerTask\\";
        /// <summary>
        /// The value names below are read under RegKeyName through WinRegistry.GetRegistry;
        /// DBEasyCopy parses TimeOut as a number of seconds and treats DeleteRemoteBak as on only
        /// when it equals "1".
        /// </summary>
        public const string TimeOut = "TimeOut";
        public const string DeleteRemoteBak = "DeleteRemoteBak";
        public const string DeleteRemoteDivide = "DeleteRemoteDivide";
        public const string DeleteWorkingDataBase = "DeleteWorkingDataBase";
        public const string DeleteLocalDivide = "DeleteLocalDivide";
        public const string DeleteRemoteBakCopyFrom = "DeleteRemoteBakCopyFrom";
        public const string DeleteRemoteDivideCopyFrom = "DeleteRemoteDivideCopyFrom";
        public const string DeleteLocalDivideCopy = "DeleteLocalDivideCopy";
        public const string DeleteRemoteBakCopyTo = "DeleteRemoteBakCopyTo";
        public const string DeleteRemoteDivideCopyTo = "DeleteRemoteDivideCopyTo";
        public const string UseEasyCopy = "UseEasyCopy";
    }
}
