using System;

namespace SQLServerTaskCon
{
    /// <summary>
    /// 定数（列挙）
    /// </summary>
    public class Constants
    {
        // 認証方式
        public enum AuthType
        {
            uid_pwd = 0     // SQL Server認証
        }

        // コピー先データベース名のパターン
        public enum DBNameToPattern
        {
            UseFrom = 0,            // 元の名前のまま
            WithYMD = 1,            // 元の名前+年月日
            WithYMDHMS = 2,         // 元の名前+年月日+時分秒
            UseTo = 3,              // 入力した名前
            UseToWithYMD = 4,       // 入力した名前+年月日
            UseToWithYMDHMS = 5     // 入力した名前+年月日+時分秒
        }
    }
}
