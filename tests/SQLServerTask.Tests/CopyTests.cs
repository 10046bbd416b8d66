using System;
using System.IO;
using System.Linq;
using SQLServerTaskCon;
using Xunit;

namespace SQLServerTask.Tests
{
    /// <summary>コピーの仕事: 二つのサーバーの間（SQLSVCP, SQLServerTaskCon /Method:3）と一つのサーバーの中（DBEasyCopy）</summary>
    [Collection("server")]
    public class CopyTests
    {
        private readonly ServerFixture S;

        public CopyTests(ServerFixture s)
        {
            S = s;
            Programs.SetRegistry();
            foreach (string name in new[] { "SQL1", "SQL2" }) Directory.CreateDirectory(S.Disk(name, @"C:\work"));
        }

        private string Args(string from, string dbs, string to, string local, string extra)
        {
            return "/ServerFrom:" + S.Server(from) + " /UserNameFrom:sa /PasswordFrom:" + ServerFixture.Password + " /DBNamesFrom:" + dbs +
                @" /RemoteDirFrom:C:\work /ServerTo:" + S.Server(to) + " /UserNameTo:sa /PasswordTo:" + ServerFixture.Password +
                @" /RemoteDirTo:C:\work /LocalDirCopy:" + BackupTests.Win(local) + " " + extra;
        }

        private byte[] DataFile(string inst, string db)
        {
            return File.ReadAllBytes(S.Disk(inst, S[inst].Databases[db][0].Physical));
        }


        [Fact]
        public void SqlsvcpCopiesTwoDatabasesToAnotherServer()
        {
            S.Configure("SQL1", 0, 0);
            S.Configure("SQL2", 0, 0);
            byte[] data = S.Fill("SQL1", "db1", 120000);
            string local = Programs.NewDir();
            string output = Programs.Run("SQLSVCP.exe", Args("SQL1", "db1,db2", "SQL2", local, "/DBNamesToPattern:0"));
            Assert.Equal("データベース：db1のコピーを実行します。\nデータベース：db1のコピーが終了しました。\n" +
                "データベース：db2のコピーを実行します。\nデータベース：db2のコピーが終了しました。\n", output);
            // 先のサーバーの db1 は置き換えられ、そのファイルは元のデータを持つ
            Assert.Equal(@"C:\work\db1.mdf", S["SQL2"].Databases["db1"][0].Physical);
            Assert.Equal(data, DataFile("SQL2", "db1"));
            Assert.Equal(DataFile("SQL1", "db2"), DataFile("SQL2", "db2"));
            // 作業ファイルはレジストリのとおり消え、xp_cmdshell は元どおり無効
            Assert.Empty(Directory.GetFiles(local));
            Assert.Empty(Directory.GetFiles(S.Disk("SQL1", @"C:\work"), "db?.bak"));
            Assert.Empty(Directory.GetFiles(S.Disk("SQL2", @"C:\work"), "*.bak"));
            Assert.Equal(0, S.XpCmdShell("SQL1"));
            Assert.Equal(0, S.XpCmdShell("SQL2"));
        }

        [Fact]
        public void TaskConCopiesUnderTheGivenNameWithDate()
        {
            byte[] data = S.Fill("SQL1", "db2", 70000);
            string ev = Programs.NewDir();
            string enc = new CryptoValue().EncryptString(ServerFixture.Password, "CRYPTO_KEY_PLACEHOLDER");
            Programs.Run("SQLServerTaskCon.exe", "/Method:3 " + Args("SQL1", "db2", "SQL2", Programs.NewDir(), "/DBNamesToPattern:4 /DBNamesTo:copy")
                .Replace("/PasswordFrom:" + ServerFixture.Password, "/CryptoPasswordFrom:" + enc).Replace("/PasswordTo:" + ServerFixture.Password, "/CryptoPasswordTo:" + enc), ev);
            string name = "copy" + DateTime.Now.ToString("yyyyMMdd");
            Assert.Equal(new[] { "SQLServerTaskCon.exe 0001:データベース：db2をデータベース：" + name + "としてコピーします。",
                "SQLServerTaskCon.exe 0001:データベース：db2をデータベース：" + name + "としてコピーしました。" }, Programs.Events(ev));
            Assert.Equal(data, DataFile("SQL2", name));
            Assert.Equal(@"C:\work\" + name + "_Log.ldf", S["SQL2"].Databases[name][1].Physical);
        }

        [Fact]
        public void SameServerTakesEasyCopyOnlyWhenTheRegistrySaysSo()
        {
            Programs.SetRegistry(flags: "1", useEasyCopy: "1");
            byte[] data = S.Fill("SQL1", "db1", 40000);
            string local = Programs.NewDir();
            Programs.Run("SQLSVCP.exe", Args("SQL1", "db1", "SQL1", local, "/DBNamesToPattern:3 /DBNamesTo:easy"));
            Assert.Equal(data, DataFile("SQL1", "easy"));
            // DBEasyCopy はサーバーの中でバックアップとリストアをするので、ローカルには何も来ない。.bak は DeleteRemoteBak のとおり消える
            Assert.Empty(Directory.GetFiles(local));
            Assert.False(File.Exists(S.Disk("SQL1", @"C:\work\db1.bak")));
            Programs.SetRegistry(flags: "0", useEasyCopy: "0");
            Programs.Run("SQLSVCP.exe", Args("SQL1", "db1", "SQL1", local, "/DBNamesToPattern:3 /DBNamesTo:full"));
            Assert.Equal(data, DataFile("SQL1", "full"));
            Assert.Single(Directory.GetFiles(local, "db1-*.bak"));
        }

        [Fact]
        public void MissingFoldersAndNameCountEndInTheProgramsOwnMessage()
        {
            string local = Programs.NewDir();
            Assert.Equal("コピー元とコピー先のデータベースの数が一致しません。が設定されていません。\n",
                Programs.Run("SQLSVCP.exe", Args("SQL1", "db1,db2", "SQL2", local, "/DBNamesToPattern:5 /DBNamesTo:x")));
            string output = Programs.Run("SQLSVCP.exe", Args("SQL1", "db1", "SQL2", local, "/DBNamesToPattern:0").Replace(@"/RemoteDirFrom:C:\work", @"/RemoteDirFrom:C:\nofolder"));
            Assert.Contains(@"Cannot open backup device 'C:\nofolder\db1.bak'.", output);
            output = Programs.Run("SQLSVCP.exe", Args("SQL1", "db1", "SQL2", Path.Combine(local, "missing"), "/DBNamesToPattern:0"));
            Assert.StartsWith("データベース：db1のコピーを実行します。\nCould not find a part of the path", output);
        }
    }
}
