using System;
using System.IO;
using System.Linq;
using Xunit;

namespace SQLServerTask.Tests
{
    /// <summary>サーバ側で使う divide.exe と joint.exe（小さなファイルとサイズで）</summary>
    public class DivideJointTests
    {
        [Fact]
        public void DivideWritesPartsOfTheGivenSizeAndJointPutsThemBack()
        {
            string dir = Programs.NewDir();
            byte[] data = new byte[2500];
            new Random(1).NextBytes(data);
            File.WriteAllBytes(Path.Combine(dir, "db.bak"), data);
            // The arguments are the source file, the base name and the part size. Parts are named
            // base.001, base.002 and so on.
            Programs.Run("divide.exe", "\"" + Path.Combine(dir, "db.bak") + "\" \"" + Path.Combine(dir, "db") + "\" 1000");
            // 2500 bytes in 1000-byte parts give 1000, 1000 and 500.
            Assert.Equal(new long[] { 1000, 1000, 500 }, new[] { "001", "002", "003" }.Select(n => new FileInfo(Path.Combine(dir, "db." + n)).Length).ToArray());
            string parts = string.Join("+", new[] { "001", "002", "003" }.Select(n => Path.Combine(dir, "db." + n)));
            // joint.exe takes the parts joined by '+', in order.
            Programs.Run("joint.exe", "\"" + parts + "\" \"" + Path.Combine(dir, "joined.bak") + "\"");
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "joined.bak")));
        }

        [Fact]
        public void DivideMakesTheCountSQLBackUpExpectsWhenTheSizeFitsExactly()
        {
            // SQLBackUp は「サイズ / 分割サイズ + 1」個の部分を確かめる
            string dir = Programs.NewDir();
            File.WriteAllBytes(Path.Combine(dir, "db.bak"), new byte[2000]);
            Programs.Run("divide.exe", "\"" + Path.Combine(dir, "db.bak") + "\" \"" + Path.Combine(dir, "db") + "\" 1000");
            // 2000 / 1000 + 1 = 3 parts, and the last one is empty.
            Assert.Equal(new long[] { 1000, 1000, 0 }, new[] { "001", "002", "003" }.Select(n => new FileInfo(Path.Combine(dir, "db." + n)).Length).ToArray());
            // With no arguments divide.exe prints its usage.
            Assert.StartsWith("divide.exe 元ファイル", Programs.Run("divide.exe", ""));
        }
    }
}
