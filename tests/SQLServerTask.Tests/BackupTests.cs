using System;
using System.IO;
using System.Linq;
using SQLServerTaskCon;
using Xunit;

namespace SQLServerTask.Tests
{
    /// <summary>バックアップの仕事: SQLSVBK と SQLServerTaskCon から、SQL Server の代わりを相手に</summary>
    [Collection("server")]
    public class BackupTests
    {
        private readonly ServerFixture S;

        public BackupTests(ServerFixture s)
        {
            S = s;
            Programs.SetRegistry();
            // Each instance's disk needs the C:\backup folder, because a backup to a folder that
            // does not exist fails with "Cannot open backup device".
            foreach (string name in new[] { "SQL1", "SQL2", "OLD", "NEW" }) Directory.CreateDirectory(S.Disk(name, @"C:\backup"));
        }

        /// <summary>Linux のパスをプログラムに渡す形（\tmp\x）にする: オプションは '/' で区切られるため</summary>
        public static string Win(string path)
        {
            return path.Replace('/', '\\');
        }

        private string Args(string inst, string dbs, string local, string extra = "")
        {
            return "/Server:" + S.Server(inst) + " /UserName:sa /Password:" + ServerFixture.Password + " /DBNames:" + dbs +
                @" /RemoteDir:C:\backup /LocalDir:" + Win(local) + " " + extra;
        }


        [Fact]
        public void SqlsvbkBacksUpTwoDatabases()
        {
            Programs.SetRegistry(flags: "0");
            S.Configure("SQL1", 0, 0);
            // 300000 bytes of data make the local .bak larger than 300000 bytes, which is checked
            // after the loop.
            S.Fill("SQL1", "db1", 300000);
            string local = Programs.NewDir();
            string output = Programs.Run("SQLSVBK.exe", Args("SQL1", "db1,db2", local, "/Method:0 /Save:0"));
            Assert.Equal("データベース：db1のバックアップを実行します。\nデータベース：db1のバックアップが終了しました。\n" +
                "データベース：db2のバックアップを実行します。\nデータベース：db2のバックアップが終了しました。\n", output);
            foreach (string db in new[] { "db1", "db2" })
            {
                // Single: exactly one file per database, named db-yyyyMMdd-HHmmss.bak.
                string file = Directory.GetFiles(local).Single(f => Path.GetFileName(f).StartsWith(db + "-"));
                Assert.Matches(db + @"-20\d{6}-\d{6}\.bak$", file);
                // The local file is byte for byte the .bak that is still on the server's disk
                // after this run.
                Assert.Equal(File.ReadAllBytes(S.Disk("SQL1", @"C:\backup\" + db + ".bak")), File.ReadAllBytes(file));
            }
            Assert.True(new FileInfo(Directory.GetFiles(local, "db1-*")[0]).Length > 300000);
            // 元は無効だった xp_cmdshell は無効に戻る
            Assert.Equal(0, S.XpCmdShell("SQL1"));
        }

        [Fact]
        public void TaskConBacksUpWithCryptoPassword()
        {
            string local = Programs.NewDir(), ev = Programs.NewDir();
            // The program has to turn this back into the sa password, or the login fails.
            string enc = new CryptoValue().EncryptString(ServerFixture.Password, "CRYPTO_KEY_PLACEHOLDER");
            Programs.Run("SQLServerTaskCon.exe", "/Method:0 /Server:" + S.Server("SQL1") + " /UserName:sa /CryptoPassword:" + enc +
                @" /DBNames:db2 /RemoteDir:C:\backup /LocalDir:" + Win(local), ev);
            Assert.Equal(new[] { "SQLServerTaskCon.exe 0001:データベース：db2のバックアップを実行します。", "SQLServerTaskCon.exe 0002:データベース：db2のバックアップが終了しました。" }, Programs.Events(ev));
            Assert.Single(Directory.GetFiles(local, "db2-*.bak"));
            // DeleteRemoteBak=1: サーバー側の .bak は消える
            Assert.False(File.Exists(S.Disk("SQL1", @"C:\backup\db2.bak")));
        }

        [Fact]
        public void SavePrunesOnlyOlderBackupsOfThatDatabase()
        {
            string local = Programs.NewDir();
            // After the run db1 has three files: the new one, this one from three days ago and the
            // 2020 one. Only the 2020 one goes, and db2's file is left alone, so three files
            // remain.
            string recent = "db1-" + DateTime.Today.AddDays(-3).ToString("yyyyMMdd") + "-000000.bak";
            foreach (string f in new[] { "db1-20200101-000000.bak", recent, "db2-20200101-000000.bak" }) File.WriteAllText(Path.Combine(local, f), "x");
            Programs.Run("SQLSVBK.exe", Args("SQL1", "db1", local, "/Save:2"));
            string[] left = Directory.GetFiles(local).Select(Path.GetFileName).OrderBy(f => f).ToArray();
            Assert.Equal(3, left.Length);
            Assert.DoesNotContain("db1-20200101-000000.bak", left);
            Assert.Contains(recent, left);
            Assert.Contains("db2-20200101-000000.bak", left);
        }

        [Fact]
        public void FileStreamMethodBacksUpASmallDatabaseThroughTheWorkDatabase()
        {
            byte[] data = S.Fill("SQL1", "db2", 70000);
            string local = Programs.NewDir();
            Assert.Equal("データベース：db2のバックアップを実行します。\nデータベース：db2のバックアップが終了しました。\n",
                Programs.Run("SQLSVBK.exe", Args("SQL1", "db2", local, "/Method:2")));
            byte[] bak = File.ReadAllBytes(Directory.GetFiles(local).Single());
            // The data file sits just before the 8192-byte log file at the end of the .bak.
            Assert.Equal(data, bak.Skip(bak.Length - 8192 - data.Length).Take(data.Length).ToArray());
            // DeleteWorkingDataBase=1: 作業用データベース（TempBackupN）は残らない
            Assert.DoesNotContain(S["SQL1"].Databases.Keys, k => k.StartsWith("TempBackup"));
            // 2 にした FileStream Access Level は元（0）に戻る
            Assert.Equal(0, Convert.ToInt32(S.Scalar("SQL1", "SELECT value FROM sys.configurations WHERE name = 'filestream access level'")));
        }

        [Fact]
        public void CheckDirPassesOnlyForAnExistingFolder()
        {
            SQLBackUp b = new SQLBackUp(S.Server("SQL1"), "sa", ServerFixture.Password, "master", 0);
            Assert.True(b.CheckDir(@"C:\backup\"));
            // CheckDir leaves neither its test file nor a master.bak behind.
            Assert.False(File.Exists(S.Disk("SQL1", @"C:\backup\test.txt")));
            Assert.False(File.Exists(S.Disk("SQL1", @"C:\backup\master.bak")));
            Exception e = Assert.ThrowsAny<Exception>(() => b.CheckDir(@"C:\nofolder\"));
            Assert.Equal(@"C:\nofolder\が見つかりません。", e.Message);
            b.Exit();
        }

        [Fact]
        public void FailuresEndInTheProgramsOwnMessage()
        {
            string local = Programs.NewDir();
            // The password appears only once in the arguments, so only the login changes.
            string output = Programs.Run("SQLSVBK.exe", Args("SQL1", "db1", local).Replace(ServerFixture.Password, "wrong"));
            Assert.StartsWith("データベース：db1のバックアップを実行します。\nLogin failed for user 'sa'.", output);
            output = Programs.Run("SQLSVBK.exe", Args("SQL1", "nodb", local));
            Assert.Contains("Cannot open database \"nodb\" requested by the login.", output);
            // 失敗しても、有効にした xp_cmdshell は元（無効）に戻る
            S.Configure("SQL1", 0, 0);
            output = Programs.Run("SQLSVBK.exe", Args("SQL1", "db1", local).Replace(@"C:\backup", @"C:\nofolder"));
            Assert.Contains(@"Cannot open backup device 'C:\nofolder\db1.bak'.", output);
            Assert.Equal(0, S.XpCmdShell("SQL1"));
            // A short time-out keeps the attempt on the unreachable server brief.
            Programs.SetRegistry(timeOut: "2");
            // Nothing listens on port 1, so the connection fails.
            output = Programs.Run("SQLSVBK.exe", Args("SQL1", "db1", local).Replace(S.Server("SQL1"), "127.0.0.1,1"));
            Assert.StartsWith("データベース：db1のバックアップを実行します。\n", output);
            Assert.DoesNotContain("Unhandled", output);
            // A failed connection leaves no partial file in the local folder.
            Assert.Empty(Directory.GetFiles(local));
        }

        [Fact]
        public void VersionDecidesTheWayOfLoadingAndTheXpCmdShellSwitch()
        {
            // 2000: BULK INSERT とフォーマットファイル、xp_cmdshell は切り替えない
            byte[] data = S.Fill("OLD", "db1", 50000);
            string local = Programs.NewDir();
            Assert.DoesNotContain("Exception", Programs.Run("SQLSVBK.exe", Args("OLD", "db1", local)));
            byte[] bak = File.ReadAllBytes(Directory.GetFiles(local).Single());
            // .bak はヘッダ、データファイル、ログファイル（8192 バイト）の順
            Assert.Equal(data, bak.Skip(bak.Length - 8192 - data.Length).Take(data.Length).ToArray());
            Assert.False(File.Exists(S.Disk("OLD", @"C:\backup\import.fmt")));
            // Splitting after the start message leaves only the text that follows it.
            Assert.Equal("2GB超のデータの扱いが適切ではありません。\n", Programs.Run("SQLSVBK.exe", Args("OLD", "db1", local, "/Method:2")).Split(new[] { "します。\n" }, StringSplitOptions.None)[1]);
            // 知らない版は 0 とされ、版を調べられなかったとして止まる
            Assert.EndsWith("SQL Serverのバージョンを調べることができませんでした。\n", Programs.Run("SQLSVBK.exe", Args("NEW", "db1", local)));
            // 元から有効な xp_cmdshell は有効のまま
            S.Configure("SQL2", 1, 1);
            Programs.Run("SQLSVBK.exe", Args("SQL2", "db1", local));
            Assert.Equal(1, S.XpCmdShell("SQL2"));
        }
    }
}
