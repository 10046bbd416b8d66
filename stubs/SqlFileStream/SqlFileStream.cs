// スタブ（stand-in）: System.Data.SqlTypes.SqlFileStream の代わり（README 参照）。
// 本物は SQL Server の機械の FILESTREAM 共有から Win32 の呼び出しで値を読むもので、Mono の System.Data にはなく、
// Windows の外で動くパッケージもない。SQLBackUp が呼ぶコンストラクターと Stream の Read, Close だけを使う。
// SQL Server のスタブは FILESTREAM の共有をこの機械で演じ、PathName() が値のファイルのこの機械のパスを返すので、
// そのファイルをそのまま開いて読む。トランザクション コンテキストは使わない。
// SQLServerTaskCon の名前空間にあるので、SQLBackUp.cs の using System.Data.SqlTypes より先に見つかる（Windows 以外のビルドだけ）。
using System.IO;

namespace SQLServerTaskCon
{
    public class SqlFileStream : FileStream
    {
        public SqlFileStream(string path, byte[] transactionContext, FileAccess access, FileOptions options, long allocationSize)
            : base(path, FileMode.Open, access, FileShare.Read, 4096, options)
        {
        }
    }
}
