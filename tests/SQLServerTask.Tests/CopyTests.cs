using System;
using System.Data.SqlClient;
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
            // Each instance needs C:\work as the working folder on both sides.
            foreach (string name in new[] { "SQL1", "SQL2", "OLD" }) Directory.CreateDirectory(S.Disk(name, @"C:\work"));
        }

        private string Args(string from, string dbs, string to, string local, string extra)
        {
            return "/ServerFrom:" + S.Server(from) + " /UserNameFrom:sa /PasswordFrom:" + ServerFixture.Password + " /DBNamesFrom:" + dbs +
                @" /RemoteDirFrom:C:\work /ServerTo:" + S.Server(to) + " /UserNameTo:sa /PasswordTo:" + ServerFixture.Password +
                @" /RemoteDirTo:C:\work /LocalDirCopy:" + BackupTests.Win(local) + " " + extra;
        }

        private byte[] DataFile(string inst, string db)
        {
            // [0] is the data file and [1] the log file.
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
            // db?.bak matches only the work backups, not other files in the folder.
            Assert.Empty(Directory.GetFiles(S.Disk("SQL1", @"C:\work"), "db?.bak"));
            Assert.Empty(Directory.GetFiles(S.Disk("SQL2", @"C:\work"), "*.bak"));
            Assert.Equal(0, S.XpCmdShell("SQL1"));
            Assert.Equal(0, S.XpCmdShell("SQL2"));
        }

        [Fact]
        public void CopyFromA2000ServerWithASlashInThePassword()
        {
            // コピー元が 2000 でも、2019 のコピー先の xp_cmdshell は有効にされ、元（無効）に戻る
            S.Configure("SQL2", 0, 0);
            byte[] data = S.Fill("OLD", "db1", 20000);
            // The password contains a '/', the option separator, and the login is op rather than
            // sa.
            string output = Programs.Run("SQLSVCP.exe", Args("OLD", "db1", "SQL2", Programs.NewDir(), "/DBNamesToPattern:3 /DBNamesTo:fromold")
                .Replace("/UserNameFrom:sa /PasswordFrom:" + ServerFixture.Password, "/UserNameFrom:op /PasswordFrom:" + ServerFixture.SlashPassword));
            Assert.Equal("データベース：db1のコピーを実行します。\nデータベース：db1のコピーが終了しました。\n", output);
            Assert.Equal(data, DataFile("SQL2", "fromold"));
            Assert.Equal(0, S.XpCmdShell("SQL2"));
        }

        [Fact]
        public void DatabaseWithAFileStreamFolderIsCopied()
        {
            // The fixture is shared by the collection, so the database is created only once.
            if (!S["SQL1"].Databases.ContainsKey("fsdb"))
                S.Scalar("SQL1", @"CREATE DATABASE fsdb ON PRIMARY (NAME = fsdb, FILENAME = 'C:\Data\fsdb.mdf'), FILEGROUP fs CONTAINS FILESTREAM (NAME = fsdb_fs, FILENAME = 'C:\Data\fsdb_fs') LOG ON (NAME = fsdb_log, FILENAME = 'C:\Data\fsdb.ldf')");
            // 別のサーバーへ（DBCopy）と、同じサーバーの中へ（DBEasyCopy）
            Assert.EndsWith("のコピーが終了しました。\n", Programs.Run("SQLSVCP.exe", Args("SQL1", "fsdb", "SQL2", Programs.NewDir(), "/DBNamesToPattern:0")));
            // The FILESTREAM folder is renamed to target name, '_', then logical name, so here
            // fsdb_fsdb_fs.
            Assert.Equal(@"C:\work\fsdb_fsdb_fs", S["SQL2"].Databases["fsdb"].Single(f => f.Type == 'S').Physical);
            Programs.SetRegistry(useEasyCopy: "1");
            // The target is the same server, and EasyCopy was switched on just before.
            Assert.EndsWith("のコピーが終了しました。\n", Programs.Run("SQLSVCP.exe", Args("SQL1", "fsdb", "SQL1", Programs.NewDir(), "/DBNamesToPattern:3 /DBNamesTo:fseasy")));
            Assert.True(Directory.Exists(S.Disk("SQL1", @"C:\work\fseasy_fsdb_fs")));
        }

        [Fact]
        public void TaskConCopiesUnderTheGivenNameWithDate()
        {
            byte[] data = S.Fill("SQL1", "db2", 70000);
            string ev = Programs.NewDir();
            string enc = new CryptoValue().EncryptString(ServerFixture.Password, "CRYPTO_KEY_PLACEHOLDER");
            Programs.Run("SQLServerTaskCon.exe", "/Method:3 " + Args("SQL1", "db2", "SQL2", Programs.NewDir(), "/DBNamesToPattern:4 /DBNamesTo:copy")
                .Replace("/PasswordFrom:" + ServerFixture.Password, "/CryptoPasswordFrom:" + enc).Replace("/PasswordTo:" + ServerFixture.Password, "/CryptoPasswordTo:" + enc), ev);
            // This uses today's date, so a run that crosses midnight gives a different name.
            string name = "copy" + DateTime.Now.ToString("yyyyMMdd");
            Assert.Equal(new[] { "SQLServerTaskCon.exe 0001:データベース：db2をデータベース：" + name + "としてコピーします。",
                "SQLServerTaskCon.exe 0001:データベース：db2をデータベース：" + name + "としてコピーしました。" }, Programs.Events(ev));
            Assert.Equal(data, DataFile("SQL2", name));
            // The log file is renamed to target name plus _Log.ldf.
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
            // 使われているデータベースには戻せず、そのエラーで止まる
            using (SqlConnection inUse = new SqlConnection("Data Source=" + S.Server("SQL1") + ";Initial Catalog=easy;User Id=sa;Password=" + ServerFixture.Password + ";Pooling=false"))
            {
                inUse.Open();
                string output = Programs.Run("SQLSVCP.exe", Args("SQL1", "db1", "SQL1", local, "/DBNamesToPattern:3 /DBNamesTo:easy"));
                Assert.Contains("Exclusive access could not be obtained because the database is in use.", output);
                Assert.DoesNotContain("コピーが終了しました。", output);
            }
            // With EasyCopy off, even the same server goes through a full copy, which leaves one
            // local .bak.
            Programs.SetRegistry(flags: "0", useEasyCopy: "0");
            Programs.Run("SQLSVCP.exe", Args("SQL1", "db1", "SQL1", local, "/DBNamesToPattern:3 /DBNamesTo:full"));
            Assert.Equal(data, DataFile("SQL1", "full"));
            Assert.Single(Directory.GetFiles(local, "db1-*.bak"));
        }

        [Fact]
        public void MissingFoldersAndNameCountEndInTheProgramsOwnMessage()
        {
            string local = Programs.NewDir();
            // Pattern 5 with two source names and one target name gives only the count message.
            Assert.Equal("コピー元とコピー先のデータベースの数が一致しません。が設定されていません。\n",
                Programs.Run("SQLSVCP.exe", Args("SQL1", "db1,db2", "SQL2", local, "/DBNamesToPattern:5 /DBNamesTo:x")));
            S.Configure("SQL1", 0, 0);
            S.Configure("SQL2", 0, 0);
            string output = Programs.Run("SQLSVCP.exe", Args("SQL1", "db1", "SQL2", local, "/DBNamesToPattern:0").Replace(@"/RemoteDirFrom:C:\work", @"/RemoteDirFrom:C:\nofolder"));
            Assert.Contains(@"Cannot open backup device 'C:\nofolder\db1.bak'.", output);
            // 失敗しても、有効にした xp_cmdshell は元（無効）に戻る
            Assert.Equal(0, S.XpCmdShell("SQL1"));
            Assert.Equal(0, S.XpCmdShell("SQL2"));
            // A local folder that does not exist fails at the local copy step with the .NET path
            // error.
            output = Programs.Run("SQLSVCP.exe", Args("SQL1", "db1", "SQL2", Path.Combine(local, "missing"), "/DBNamesToPattern:0"));
            Assert.StartsWith("データベース：db1のコピーを実行します。\nCould not find a part of the path", output);
        }
    }
}
