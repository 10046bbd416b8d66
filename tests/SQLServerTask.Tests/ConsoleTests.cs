using System;
using System.Text.RegularExpressions;
using SQLServerTaskCon;
using Xunit;

namespace SQLServerTask.Tests
{
    /// <summary>サーバーなしで確かめられる、三つのコンソールプログラムのオプション解析と入力チェック</summary>
    public class ConsoleTests
    {
        public ConsoleTests()
        {
            // xUnit makes a new instance for every test, so each test starts from the same
            // registry values.
            Programs.SetRegistry();
        }

        private static string[] RunCon(string args)
        {
            string ev = Programs.NewDir();
            // The program writes its messages as events into ev, and Events reads them back.
            Programs.Run("SQLServerTaskCon.exe", args, ev);
            return Programs.Events(ev);
        }

        [Fact]
        public void TaskConReportsEveryMissingBackupSetting()
        {
            Assert.Equal(new[] { "SQLServerTaskCon.exe 0101:サーバー・ユーザ名・パスワード・データベースが設定されていません。" }, RunCon("/Method:0"));
            // Windows 認証ではユーザ名とパスワードは要らない
            Assert.Equal(new[] { "SQLServerTaskCon.exe 0101:サーバーが設定されていません。" }, RunCon("/Method:1 /Auth:1 /DBNames:a"));
        }

        [Fact]
        public void TaskConCryptoPasswordGivesBackThePassword()
        {
            string enc = new CryptoValue().EncryptString("secret", "CRYPTO_KEY_PLACEHOLDER");
            // Only the server is reported missing, so the encrypted password counted as a
            // password.
            Assert.Equal(new[] { "SQLServerTaskCon.exe 0101:サーバーが設定されていません。" }, RunCon("/Method:0 /UserName:sa /CryptoPassword:" + enc + " /DBNames:a"));
        }

        [Fact]
        public void TaskConCopyChecksBothSidesAndTheNameCount()
        {
            Assert.Equal(new[] { "SQLServerTaskCon.exe 0101:コピー元：サーバー・ユーザ名・パスワード・データベース　コピー先：サーバー・ユーザ名・パスワードが設定されていません。" }, RunCon("/Method:3"));
            // Pattern 3 takes the names from DBNamesTo: two source names against one target name.
            string[] ev = RunCon("/Method:3 /ServerFrom:a /UserNameFrom:u /PasswordFrom:p /DBNamesFrom:x,y /ServerTo:b /UserNameTo:u /PasswordTo:p /DBNamesToPattern:3 /DBNamesTo:z");
            Assert.Single(ev);
            Assert.Contains("コピー元とコピー先のデータベースの数が一致しません。", ev[0]);
        }

        [Fact]
        public void SqlsvbkPrintsUsageAndMissingSettings()
        {
            Assert.StartsWith("オプション\n/Server:サーバ名", Programs.Run("SQLSVBK.exe", ""));
            Assert.Equal("サーバー・パスワード・データベースが設定されていません。\n", Programs.Run("SQLSVBK.exe", "/UserName:sa"));
            // ユーザ名もパスワードもなければ Windows 認証とみなす
            Assert.Equal("データベースが設定されていません。\n", Programs.Run("SQLSVBK.exe", "/Server:s"));
        }

        [Fact]
        public void SqlsvcpPrintsUsageAndMissingSettings()
        {
            Assert.StartsWith("オプション\n/ServerFrom:コピー元サーバ名", Programs.Run("SQLSVCP.exe", ""));
            Assert.Equal("コピー元：コピー元サーバの作業フォルダ・ローカルの作業フォルダ　コピー先：コピー先サーバの作業フォルダが設定されていません。\n",
                Programs.Run("SQLSVCP.exe", "/ServerFrom:a /UserNameFrom:u /PasswordFrom:p /DBNamesFrom:x /ServerTo:b /UserNameTo:u /PasswordTo:p"));
            string enc = new CryptoValue().EncryptString("p", "CRYPTO_KEY_PLACEHOLDER");
            // Pattern 4 needs DBNamesTo, so only the destination database is reported missing.
            Assert.Equal("コピー先：データベースが設定されていません。\n",
                Programs.Run("SQLSVCP.exe", "/ServerFrom:a /UserNameFrom:u /CryptoPasswordFrom:" + enc + " /DBNamesFrom:x /RemoteDirFrom:r /ServerTo:b /UserNameTo:u /CryptoPasswordTo:" + enc + " /DBNamesToPattern:4 /RemoteDirTo:r /LocalDirCopy:l"));
        }

        [Fact]
        public void WinRegistryDeletesAValueAndReadsNoListWithoutTheKey()
        {
            WinRegistry reg = new WinRegistry();
            reg.SetRegistry("TestValue", "1");
            Assert.True(reg.DeleteRegistry("TestValue"));
            Assert.Null(reg.GetRegistry("TestValue"));
            // まだ作られていないキーの一覧は null
            Assert.Null(new WinRegistry { KeyName = @"Software\\SQLServerTaskTest" + Guid.NewGuid().ToString("N") + @"\\" }.GetRegistryEx("List"));
        }

        [Fact]
        public void GetDBNameAppliesEachPattern()
        {
            DBCopy dbc = new DBCopy();
            // Patterns 0 to 2 use the source names, and 3 to 5 use DBNamesTo. 1 and 4 add eight
            // date digits, and 2 and 5 add fourteen.
            Assert.Equal(new[] { "a", "b" }, dbc.GetDBName("a,b", "x,y", 0));
            Assert.Matches(new Regex(@"^a20\d{6}$"), dbc.GetDBName("a", "x", 1)[0]);
            Assert.Matches(new Regex(@"^a20\d{12}$"), dbc.GetDBName("a", "x", 2)[0]);
            Assert.Equal(new[] { "x", "y" }, dbc.GetDBName("a,b", "x,y", 3));
            Assert.Matches(new Regex(@"^y20\d{6}$"), dbc.GetDBName("a,b", "x,y", 4)[1]);
            Assert.Matches(new Regex(@"^x20\d{12}$"), dbc.GetDBName("a", "x", 5)[0]);
            // With pattern 3 an empty DBNamesTo gives null, and so does the unknown pattern 6.
            Assert.Null(dbc.GetDBName("a", "", 3));
            Assert.Null(dbc.GetDBName("a", "x", 6));
        }
    }
}
