// スタブ（stand-in）: SQL Server の代わりのプログラムが、プロジェクトの送る文を実際に行うところ。
// 文はこのプロジェクトが送る形だけを理解する（README 参照）。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public class Engine
    {
        private readonly Instance _inst;
        private readonly Session _session;
        private readonly TdsWriter _w;
        private readonly Dictionary<string, Variable> _vars;
        private const RegexOptions Opt = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private const string Lit = @"N?'((?:[^']|'')*)'";
        private const string Name = @"(\[[^\]]+\]|[\w#@$.\[\]]+)";

        public Engine(Instance inst, Session session, TdsWriter w, Dictionary<string, Variable> vars)
        {
            _inst = inst;
            _session = session;
            _w = w;
            _vars = vars;
        }

        /// <summary>';' で区切られた文を順に行う（引用符と角括弧の中の ';' は区切りにしない）</summary>
        public void ExecuteBatch(string sql)
        {
            // Statements must be split by ';', which SQL Server does not need. Each piece runs as
            // soon as it is cut, so earlier statements take effect even when a later one is a
            // syntax error, while SQL Server rejects such a batch whole.
            StringBuilder sb = new StringBuilder();
            char quote = '\0';
            foreach (char c in sql)
            {
                if (quote != '\0') { if (c == quote) quote = '\0'; }
                else if (c == '\'' || c == '"') quote = c;
                else if (c == '[') quote = ']';
                else if (c == ';') { Statement(sb.ToString().Trim()); sb.Clear(); continue; }
                sb.Append(c);
            }
            Statement(sb.ToString().Trim());
        }

        private static string Unquote(string s)
        {
            return s.Replace("''", "'");
        }

        private static string Ident(string s)
        {
            return s.Replace("[", "").Replace("]", "");
        }

        private Match M(string stmt, string pattern)
        {
            return Regex.Match(stmt, "^" + pattern + "$", Opt);
        }

        private void Done(long count, bool hasCount = true)
        {
            _w.Done(TdsWriter.DoneMore | (hasCount ? TdsWriter.DoneCount : 0), count);
        }

        private void Result(Column[] cols, IEnumerable<object[]> rows)
        {
            _w.ColMetadata(cols);
            long n = 0;
            foreach (object[] r in rows) { _w.Row(cols, r); n++; }
            Done(n);
        }

        /// <summary>式の値: 文字列, 数, 0x.., @変数, (SELECT @@IDENTITY), NULL</summary>
        private object Eval(string expr)
        {
            expr = expr.Trim();
            Match m;
            if ((m = M(expr, Lit)).Success) return Unquote(m.Groups[1].Value);
            if ((m = M(expr, @"0x([0-9a-f]*)")).Success)
            {
                string h = m.Groups[1].Value;
                byte[] b = new byte[h.Length / 2];
                for (int i = 0; i < b.Length; i++) b[i] = byte.Parse(h.Substring(i * 2, 2), NumberStyles.HexNumber);
                return b;
            }
            if ((m = M(expr, @"-?\d+")).Success) return long.Parse(expr);
            if (M(expr, @"\(?\s*(SELECT\s+)?(@@IDENTITY|SCOPE_IDENTITY\(\))\s*\)?").Success) return _session.LastIdentity;
            if (M(expr, "NULL").Success) return null;
            Variable v;
            if (expr.StartsWith("@") && _vars.TryGetValue(expr, out v)) return v.Value;
            throw new SqlError(137, 15, "Must declare the scalar variable \"" + expr + "\".");
        }

        private void SetVar(string name, object value)
        {
            Variable v;
            if (!_vars.TryGetValue(name, out v)) throw new SqlError(137, 15, "Must declare the scalar variable \"" + name + "\".");
            v.Value = value;
        }

        private Table GetTable(string name)
        {
            Table t;
            if (!_inst.Tables.TryGetValue(Ident(name), out t)) throw new SqlError(208, 16, "Invalid object name '" + Ident(name) + "'.");
            return t;
        }

        private List<DbFile> GetDatabase(string name)
        {
            List<DbFile> files;
            if (!_inst.Databases.TryGetValue(Ident(name), out files))
                throw new SqlError(911, 16, "Database '" + Ident(name) + "' does not exist. Make sure that the name is entered correctly.");
            return files;
        }

        private Config GetConfig(string name, bool like)
        {
            // sp_configure は名前の一部でも（LIKE のように '_' は任意の一文字）受け付ける
            string pattern = like ? "^.*" + Regex.Escape(name).Replace("_", ".") + ".*$" : "^" + Regex.Escape(name) + "$";
            foreach (KeyValuePair<string, Config> c in _inst.Configs)
            {
                if (c.Key == "xp_cmdshell" && _inst.Before2005) continue;
                if (c.Value.Advanced && _inst.Configs["show advanced options"].InUse == 0 && like) continue;
                if (Regex.IsMatch(c.Key, pattern, RegexOptions.IgnoreCase)) return c.Value;
            }
            return null;
        }

        private void Statement(string s)
        {
            if (s == "") return;
            Match m;
            if ((m = M(s, @"DECLARE\s+(@\w+)\s+.+")).Success)
            {
                // The declared type is ignored and every variable is held as nvarchar, unlike SQL
                // Server, which keeps the declared type.
                _vars[m.Groups[1].Value] = new Variable { Name = m.Groups[1].Value, Meta = new Column("", ColType.NVarChar) };
            }
            else if (M(s, @"SELECT\s+@@VERSION").Success)
            {
                Result(new[] { new Column("", ColType.NVarChar) }, new[] { new object[] { _inst.Version } });
            }
            else if ((m = M(s, @"SELECT\s+OBJECT_ID\('tempdb\.\.(##\w+)'\)(?:\s+as\s+(\w+))?")).Success)
            {
                Table t;
                // The id comes from the name's hash, made odd and non-negative, not from a catalog
                // as in SQL Server.
                object id = _inst.Tables.TryGetValue(m.Groups[1].Value, out t) ? (object)(Math.Abs(t.Name.GetHashCode()) | 1) : null;
                Result(new[] { new Column(m.Groups[2].Value, ColType.Int) }, new[] { new[] { id } });
            }
            else if ((m = M(s, @"IF\s+OBJECT_ID\('tempdb\.\.(##\w+)'\)\s+IS\s+NOT\s+NULL\s+DROP\s+TABLE\s+" + Name)).Success)
            {
                if (_inst.Tables.ContainsKey(m.Groups[1].Value)) _inst.DropTable(m.Groups[1].Value);
                Done(0, false);
            }
            else if ((m = M(s, @"CREATE\s+TABLE\s+" + Name + @"\s*\((.*)\)")).Success) CreateTable(Ident(m.Groups[1].Value), m.Groups[2].Value);
            else if ((m = M(s, @"DROP\s+TABLE\s+" + Name)).Success)
            {
                GetTable(m.Groups[1].Value);
                _inst.DropTable(Ident(m.Groups[1].Value));
                Done(0, false);
            }
            else if ((m = M(s, @"CREATE\s+DATABASE\s+" + Name + @"(?:\s+ON\s+(.*))?")).Success) CreateDatabase(Ident(m.Groups[1].Value), m.Groups[2].Value);
            else if ((m = M(s, @"DROP\s+DATABASE\s+" + Name)).Success)
            {
                string db = Ident(m.Groups[1].Value);
                List<DbFile> files = GetDatabase(m.Groups[1].Value);
                foreach (DbFile f in files)
                {
                    string local = _inst.MapPath(f.Physical);
                    if (f.Type == 'S') { if (Directory.Exists(local)) Directory.Delete(local, true); }
                    else File.Delete(local);
                }
                // そのデータベースの表（db.dbo.x）も消える
                foreach (string t in _inst.Tables.Keys.Where(k => k.StartsWith(db + ".", StringComparison.OrdinalIgnoreCase)).ToList())
                    _inst.DropTable(t);
                _inst.Databases.Remove(db);
                _inst.SaveCatalog();
                Done(0, false);
            }
            else if ((m = M(s, @"SELECT\s+\[?name\]?\s+FROM\s+master\.sys\.\[?databases\]?\s+WHERE\s+\[?name\]?\s*=\s*(.+)")).Success)
            {
                string name = (string)Eval(m.Groups[1].Value);
                Result(new[] { new Column("name", ColType.NVarChar) },
                    _inst.Databases.Keys.Where(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)).Select(k => new object[] { k }).ToList());
            }
            else if (M(s, @"CHECKPOINT").Success) Done(0, false);
            else if ((m = M(s, @"BACKUP\s+DATABASE\s+" + Name + @"\s+TO\s+DISK\s*=\s*" + Lit + @"(\s+WITH\s+.*)?")).Success)
                Backup(Ident(m.Groups[1].Value), Unquote(m.Groups[2].Value));
            else if ((m = M(s, @"INSERT\s+INTO\s+" + Name + @"\s*(?:\(([^)]*)\))?\s*SELECT\s+(.*?)\s+FROM\s+OPENROWSET\(\s*BULK\s+" + Lit + @"\s*,\s*SINGLE_BLOB\s*\)(?:\s+AS)?\s+\[?\w+\]?")).Success)
            {
                Table t = GetTable(m.Groups[1].Value);
                // 列の並びがなければ、SELECT の列（SINGLE_BLOB の * は BulkColumn の一列）が表の IDENTITY 以外の列と同じ数でなければならない
                if (!m.Groups[2].Success && SplitTop(m.Groups[3].Value).Count != t.Columns.Count(c => !c.Identity))
                    throw new SqlError(213, 16, "Column name or number of supplied values does not match table definition.");
                InsertFromFile(t, Unquote(m.Groups[4].Value), -1);
            }
            else if ((m = M(s, @"BULK\s+INSERT\s+" + Name + @"\s+FROM\s+" + Lit + @"\s+WITH\s*\(\s*FORMATFILE\s*=\s*" + Lit + @"\s*\)")).Success)
                BulkInsert(GetTable(m.Groups[1].Value), Unquote(m.Groups[2].Value), Unquote(m.Groups[3].Value));
            else if ((m = M(s, @"INSERT\s+INTO\s+" + Name + @"\s*\(([^)]*)\)\s*values\s*\((.*)\)")).Success)
                InsertValues(GetTable(m.Groups[1].Value), m.Groups[2].Value, m.Groups[3].Value);
            else if ((m = M(s, @"(?:SELECT|SET)\s+(@\w+)\s*=\s*(\(\s*SELECT\s+@@IDENTITY\s*\)|SCOPE_IDENTITY\(\)|@@IDENTITY)")).Success)
            {
                SetVar(m.Groups[1].Value, _session.LastIdentity);
                Done(0, false);
            }
            else if ((m = M(s, @"SELECT\s+(@\w+)\s*=\s*TEXTPTR\((\w+)\)\s+FROM\s+" + Name + @"\s+WHERE\s+\[?ID\]?\s*=\s*(.+)")).Success)
            {
                Table t = GetTable(m.Groups[3].Value);
                object[] row = FindRow(t, Eval(m.Groups[4].Value));
                Blob b = row == null ? null : (Blob)row[ColumnIndex(t, m.Groups[2].Value)];
                byte[] ptr = new byte[16];
                if (b != null) BitConverter.GetBytes(b.Serial).CopyTo(ptr, 0);
                SetVar(m.Groups[1].Value, b == null ? null : ptr);
                Done(row == null ? 0 : 1);
            }
            else if ((m = M(s, @"UPDATETEXT\s+" + Name + @"\.(\w+)\s+(\S+)\s+(\S+)\s+(\S+)\s+(\S+)")).Success) UpdateText(m);
            else if ((m = M(s, @"SELECT\s+(.+?)\s+FROM\s+sys\.configurations\s+WHERE\s+name\s*=\s*(.+)")).Success)
                SelectConfigurations(m.Groups[1].Value.Trim(), (string)Eval(m.Groups[2].Value));
            else if ((m = M(s, @"EXEC(?:UTE)?\s+(?:sys\.|master\.dbo\.)?sp_configure\s+(.+?)\s*,\s*(.+)")).Success)
                Configure(Eval(m.Groups[1].Value).ToString(), Convert.ToInt32(Eval(m.Groups[2].Value)));
            else if (M(s, @"RECONFIGURE(\s+WITH\s+OVERRIDE)?").Success)
            {
                // Both forms install every pending value at once with no further check.
                foreach (Config c in _inst.Configs.Values) c.InUse = c.Value;
                Done(0, false);
            }
            else if ((m = M(s, @"EXEC(?:UTE)?\s+(?:(@\w+)\s*=\s*)?(?:master\.)?(?:dbo\.|sys\.)?xp_cmdshell\s+(.+)")).Success)
            {
                if (!_inst.Before2005 && _inst.Configs["xp_cmdshell"].InUse == 0)
                    throw new SqlError(15281, 16, "SQL Server blocked access to procedure 'sys.xp_cmdshell' of component 'xp_cmdshell' because this component is turned off as part of the security configuration for this server. A system administrator can enable the use of 'xp_cmdshell' by using sp_configure. For more information about enabling 'xp_cmdshell', search for 'xp_cmdshell' in SQL Server Books Online.");
                List<string> output = new List<string>();
                int rc = new Shell(_inst).Run((string)Eval(m.Groups[2].Value), output);
                Result(new[] { new Column("output", ColType.NVarChar) }, output.Select(l => new object[] { l == "" ? null : l }).ToList());
                // The variable gets the first character of the exit code as text, so 12 gives "1"
                // and -1 gives "-", unlike the int 0 or 1 of SQL Server.
                if (m.Groups[1].Success) SetVar(m.Groups[1].Value, rc.ToString().Substring(0, 1));
            }
            else if ((m = M(s, @"PRINT\s+(.+)")).Success)
            {
                object v = Eval(m.Groups[1].Value);
                _w.Info(v == null ? "" : v.ToString(), _inst.ServerName);
            }
            else if ((m = M(s, @"RESTORE\s+FILELISTONLY\s+FROM\s+DISK\s*=\s*" + Lit)).Success)
            {
                List<BackupFile.DbFileSize> files;
                using (Stream bak = OpenBackup(Unquote(m.Groups[1].Value))) files = BackupFile.ReadHeader(bak).Files;
                Result(new[] { new Column("LogicalName", ColType.NVarChar), new Column("PhysicalName", ColType.NVarChar), new Column("Type", ColType.NVarChar),
                    new Column("FileGroupName", ColType.NVarChar), new Column("Size", ColType.BigInt) },
                    files.Select(f => new object[] { f.Logical, f.Physical, f.Type.ToString(), f.Type == 'L' ? null : "PRIMARY", f.Size }).ToList());
            }
            else if ((m = M(s, @"RESTORE\s+DATABASE\s+" + Name + @"\s+FROM\s+DISK\s*=\s*" + Lit + @"(?:\s+WITH\s+(.*))?")).Success)
                Restore(Ident(m.Groups[1].Value), Unquote(m.Groups[2].Value), m.Groups[3].Value);
            else if ((m = M(s, @"SELECT\s+(.+?)\s+FROM\s+" + Name + @"(?:\s+WHERE\s+\[?ID\]?\s*=\s*(.+?))?(?:\s+ORDER\s+BY\s+(\[?\w+\]?))?")).Success)
                SelectFromTable(GetTable(m.Groups[2].Value), m.Groups[1].Value, m.Groups[3].Success ? m.Groups[3].Value : null, m.Groups[4].Success ? m.Groups[4].Value : null);
            else
                throw new SqlError(102, 15, "Incorrect syntax near '" + (s.Length > 30 ? s.Substring(0, 30) : s) + "'.");
        }

        /// <summary>',' で分ける（括弧の中は分けない）</summary>
        private static List<string> SplitTop(string s)
        {
            List<string> parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')') depth--;
                else if (s[i] == ',' && depth == 0) { parts.Add(s.Substring(start, i - start).Trim()); start = i + 1; }
            }
            parts.Add(s.Substring(start).Trim());
            return parts;
        }

        private void CreateTable(string name, string defs)
        {
            if (_inst.Tables.ContainsKey(name)) throw new SqlError(2714, 16, "There is already an object named '" + name + "' in the database.");
            List<Column> cols = new List<Column>();
            foreach (string d in SplitTop(defs))
            {
                Match m = Regex.Match(d, @"^\[?(\w+)\]?\s+\[?(\w+)\]?(.*)$", Opt);
                string type = m.Groups[2].Value.ToLowerInvariant();
                ColType t = type == "int" ? ColType.Int : type == "bigint" ? ColType.BigInt : type == "uniqueidentifier" ? ColType.Guid
                    : type == "image" || type == "varbinary" ? ColType.VarBinMax : ColType.NVarChar;
                cols.Add(new Column(m.Groups[1].Value, t) { Identity = m.Groups[3].Value.ToUpperInvariant().Contains("IDENTITY") });
            }
            _inst.Tables[name] = new Table { Name = name, Columns = cols.ToArray() };
            if (name.StartsWith("##")) _session.OwnedTables.Add(name);
            Done(0, false);
        }

        private void CreateDatabase(string name, string on)
        {
            if (_inst.Databases.ContainsKey(name)) throw new SqlError(1801, 16, "Database '" + name + "' already exists. Choose a different database name.");
            List<DbFile> files = new List<DbFile>();
            if (string.IsNullOrEmpty(on)) files = _inst.DefaultFiles(name);
            else
            {
                int logAt = Regex.Match(on, @"\bLOG\s+ON\b", Opt).Index;
                foreach (Match f in Regex.Matches(on, @"(FILESTREAM\s*)?\(\s*NAME\s*=\s*\[?(\w+)\]?\s*,\s*FILENAME\s*=\s*" + Lit, Opt))
                    files.Add(new DbFile { Logical = f.Groups[2].Value, Physical = Unquote(f.Groups[3].Value),
                        Type = f.Groups[1].Success ? 'S' : (logAt > 0 && f.Index > logAt) ? 'L' : 'D' });
            }
            foreach (DbFile f in files)
            {
                string local = _inst.MapPath(f.Physical);
                if (local == null || !Directory.Exists(Path.GetDirectoryName(local)))
                    throw new SqlError(5123, 16, "CREATE FILE encountered operating system error 3(The system cannot find the path specified.) while attempting to open or create the physical file '" + f.Physical + "'.");
            }
            _inst.AddDatabase(name, files);
            Done(0, false);
        }

        private void Backup(string db, string disk)
        {
            List<DbFile> files = GetDatabase(db);
            string local = _inst.MapPath(disk);
            if (local == null || !Directory.Exists(Path.GetDirectoryName(local)))
            {
                _w.Error(new SqlError(3201, 16, "Cannot open backup device '" + disk + "'. Operating system error 3(The system cannot find the path specified.)."), _inst.ServerName);
                throw new SqlError(3013, 16, "BACKUP DATABASE is terminating abnormally.");
            }
            long pages = BackupFile.Write(local, files, _inst);
            _w.Info("Processed " + pages + " pages for database '" + db + "', file '" + files[0].Logical + "' on file 1.", _inst.ServerName, 4035);
            _w.Info("BACKUP DATABASE successfully processed " + pages + " pages.", _inst.ServerName, 3014);
            Done(0, false);
        }

        private Stream OpenBackup(string disk)
        {
            string local = _inst.MapPath(disk);
            if (local == null || !File.Exists(local))
            {
                _w.Error(new SqlError(3201, 16, "Cannot open backup device '" + disk + "'. Operating system error 2(The system cannot find the file specified.)."), _inst.ServerName);
                throw new SqlError(3013, 16, "RESTORE is terminating abnormally.");
            }
            return new FileStream(local, FileMode.Open, FileAccess.Read);
        }

        private void Restore(string db, string disk, string with)
        {
            // WITH の後ろは「,」で区切ったオプションだけ（閉じていない文字列などは構文の誤り）
            if (!Regex.IsMatch(with ?? "", @"^\s*((FILE\s*=\s*\d+|MOVE\s+" + Lit + @"\s+TO\s+" + Lit + @"|NOUNLOAD|REPLACE|STATS\s*=\s*\d+)\s*(,\s*|$))*$", Opt))
                throw new SqlError(102, 15, "Incorrect syntax near '" + with + "'.");
            Dictionary<string, string> moves = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match mv in Regex.Matches(with ?? "", @"MOVE\s+" + Lit + @"\s+TO\s+" + Lit, Opt))
                moves[Unquote(mv.Groups[1].Value)] = Unquote(mv.Groups[2].Value);
            bool replace = Regex.IsMatch(with ?? "", @"\bREPLACE\b", Opt);
            // 置き換えるデータベースを使っているセッションがあれば、排他で開けない
            Session user = _inst.Sessions.FirstOrDefault(x => string.Equals(x.Database, db, StringComparison.OrdinalIgnoreCase));
            if (user != null)
            {
                _w.Error(user == _session ? new SqlError(3102, 16, "RESTORE cannot process database '" + db + "' because it is in use by this session. It is recommended that the master database be used when performing this operation.")
                    : new SqlError(3101, 16, "Exclusive access could not be obtained because the database is in use."), _inst.ServerName);
                throw new SqlError(3013, 16, "RESTORE DATABASE is terminating abnormally.");
            }
            if (_inst.Databases.ContainsKey(db) && !replace)
            {
                _w.Error(new SqlError(3159, 16, "The tail of the log for the database \"" + db + "\" has not been backed up."), _inst.ServerName);
                throw new SqlError(3013, 16, "RESTORE DATABASE is terminating abnormally.");
            }
            using (Stream s = OpenBackup(disk))
            {
                BackupFile bak = BackupFile.ReadHeader(s);
                foreach (DbFile f in bak.Files)
                {
                    string target;
                    if (moves.TryGetValue(f.Logical, out target)) f.Physical = target;
                    string local = _inst.MapPath(f.Physical);
                    if (local == null || !Directory.Exists(Path.GetDirectoryName(local)))
                    {
                        _w.Error(new SqlError(5133, 16, "Directory lookup for the file \"" + f.Physical + "\" failed with the operating system error 3(The system cannot find the path specified.)."), _inst.ServerName);
                        throw new SqlError(3013, 16, "RESTORE DATABASE is terminating abnormally.");
                    }
                }
                long pages = bak.CopyFiles(s, _inst);
                // These messages always come for every 10 percent after the copy has finished,
                // whatever STATS asks.
                for (int p = 10; p <= 100; p += 10) _w.Info(p + " percent processed.", _inst.ServerName, 3211);
                _inst.Databases[db] = bak.Files.Select(f => new DbFile { Logical = f.Logical, Type = f.Type, Physical = f.Physical }).ToList();
                _inst.SaveCatalog();
                _w.Info("RESTORE DATABASE successfully processed " + pages + " pages.", _inst.ServerName, 3014);
            }
            Done(0, false);
        }

        private object[] NewRow(Table t)
        {
            object[] row = new object[t.Columns.Length];
            for (int i = 0; i < row.Length; i++)
            {
                if (t.Columns[i].Identity) { row[i] = t.NextIdentity; _session.LastIdentity = t.NextIdentity++; }
            }
            return row;
        }

        private Blob NewBlob(Stream from, long length)
        {
            Blob b = _inst.NewBlob();
            using (FileStream fs = b.Open(FileAccess.Write))
            {
                byte[] buf = new byte[1 << 20];
                int n;
                while (length != 0 && (n = from.Read(buf, 0, (int)(length < 0 ? buf.Length : Math.Min(buf.Length, length)))) > 0)
                {
                    fs.Write(buf, 0, n);
                    if (length > 0) length -= n;
                }
            }
            return b;
        }

        private Stream OpenBulk(string file)
        {
            string local = _inst.MapPath(file);
            if (local == null || !File.Exists(local))
                throw new SqlError(4860, 16, "Cannot bulk load. The file \"" + file + "\" does not exist or you don't have file access rights.");
            return new FileStream(local, FileMode.Open, FileAccess.Read);
        }

        /// <summary>ファイル全体（length &lt; 0）または length バイトごとを一行として入れる</summary>
        private void InsertFromFile(Table t, string file, long length)
        {
            long count = 0;
            using (Stream s = OpenBulk(file))
            {
                do
                {
                    object[] row = NewRow(t);
                    for (int i = 0; i < row.Length; i++)
                    {
                        if (t.Columns[i].Type == ColType.Guid) row[i] = Guid.NewGuid();
                        else if (t.Columns[i].Type == ColType.VarBinMax && row[i] == null) { row[i] = NewBlob(s, length); break; }
                    }
                    t.Rows.Add(row);
                    count++;
                } while (length > 0 && s.Position < s.Length);
            }
            Done(count);
        }

        private void BulkInsert(Table t, string file, string formatFile)
        {
            string fmt = _inst.MapPath(formatFile);
            if (fmt == null || !File.Exists(fmt))
                throw new SqlError(4860, 16, "Cannot bulk load. The file \"" + formatFile + "\" does not exist or you don't have file access rights.");
            // 非 XML フォーマットファイル: 版, 列数, "1 SQLIMAGE 0 <長さ> "" 1 bck """
            string[] lines = File.ReadAllLines(fmt).Where(l => l.Trim() != "").ToArray();
            // Only the length, the fourth field of the third non-empty line, is read; the other
            // fields are not checked, unlike SQL Server.
            string[] field = Regex.Split(lines[2].Trim(), @"\s+");
            InsertFromFile(t, file, long.Parse(field[3]));
        }

        private void InsertValues(Table t, string cols, string values)
        {
            string[] names = cols.Split(',').Select(c => Ident(c.Trim())).ToArray();
            List<string> vals = SplitTop(values);
            object[] row = NewRow(t);
            for (int i = 0; i < names.Length; i++)
            {
                int c = ColumnIndex(t, names[i]);
                object v = Eval(vals[i]);
                if (t.Columns[c].Type == ColType.VarBinMax && v != null)
                {
                    byte[] b = v as byte[] ?? Encoding.Unicode.GetBytes(v.ToString());
                    v = NewBlob(new MemoryStream(b), -1);
                }
                row[c] = v;
            }
            t.Rows.Add(row);
            Done(1);
        }

        private static int ColumnIndex(Table t, string name)
        {
            for (int i = 0; i < t.Columns.Length; i++)
                if (string.Equals(t.Columns[i].Name, Ident(name), StringComparison.OrdinalIgnoreCase)) return i;
            throw new SqlError(207, 16, "Invalid column name '" + name + "'.");
        }

        private static object[] FindRow(Table t, object id)
        {
            int c = ColumnIndex(t, "ID");
            return t.Rows.FirstOrDefault(r => r[c] != null && id != null && Convert.ToInt64(r[c]) == Convert.ToInt64(id));
        }

        private void UpdateText(Match m)
        {
            Table t = GetTable(m.Groups[1].Value);
            ColumnIndex(t, m.Groups[2].Value);
            byte[] ptr = Eval(m.Groups[3].Value) as byte[];
            Blob b;
            if (ptr == null || ptr.Length != 16 || !_inst.Blobs.TryGetValue(BitConverter.ToInt64(ptr, 0), out b))
                throw new SqlError(7123, 16, "Invalid text, ntext, or image pointer value.");
            object offset = Eval(m.Groups[4].Value), delete = Eval(m.Groups[5].Value);
            byte[] data = Eval(m.Groups[6].Value) as byte[] ?? new byte[0];
            using (FileStream fs = b.Open(FileAccess.ReadWrite))
            {
                long at = offset == null ? fs.Length : Convert.ToInt64(offset);
                if (at > fs.Length) throw new SqlError(7135, 16, "Deletion length " + at + " is not in the range of available text, ntext, or image data.");
                // 削除長が NULL なら位置から最後までを消して挿入する
                byte[] rest = new byte[0];
                if (delete != null)
                {
                    fs.Position = Math.Min(fs.Length, at + Convert.ToInt64(delete));
                    rest = new byte[fs.Length - fs.Position];
                    fs.Read(rest, 0, rest.Length);
                }
                fs.SetLength(at);
                fs.Position = at;
                fs.Write(data, 0, data.Length);
                fs.Write(rest, 0, rest.Length);
            }
            Done(0, false);
        }

        private void SelectConfigurations(string list, string name)
        {
            Config c = GetConfig(name, false);
            Column[] all = { new Column("configuration_id", ColType.Int), new Column("name", ColType.NVarChar), new Column("value", ColType.Int),
                new Column("minimum", ColType.Int), new Column("maximum", ColType.Int), new Column("value_in_use", ColType.Int), new Column("is_advanced", ColType.Int) };
            List<object[]> rows = new List<object[]>();
            // The minimum is always 0 here, not the option's real minimum.
            if (c != null) rows.Add(new object[] { c.Id, _inst.Configs.First(k => k.Value == c).Key, c.Value, 0, c.Max, c.InUse, c.Advanced ? 1 : 0 });
            if (list == "*") { Result(all, rows); return; }
            int[] idx = list.Split(',').Select(n => Array.FindIndex(all, a => a.Name.Equals(Ident(n.Trim()), StringComparison.OrdinalIgnoreCase))).ToArray();
            if (idx.Contains(-1)) throw new SqlError(207, 16, "Invalid column name '" + list + "'.");
            Result(idx.Select(i => all[i]).ToArray(), rows.Select(r => idx.Select(i => r[i]).ToArray()).ToList());
        }

        private void Configure(string name, int value)
        {
            Config c = GetConfig(name, true);
            if (c == null) throw new SqlError(15123, 16, "The configuration option '" + name + "' does not exist, or it may be an advanced option.");
            if (value < 0 || value > c.Max) throw new SqlError(15129, 16, "'" + value + "' is not a valid value for configuration option '" + name + "'.");
            string key = _inst.Configs.First(k => k.Value == c).Key;
            _w.Info("Configuration option '" + key + "' changed from " + c.Value + " to " + value + ". Run the RECONFIGURE statement to install.", _inst.ServerName, 15457);
            c.Value = value;
            Done(0, false);
        }

        private void SelectFromTable(Table t, string list, string where, string orderBy)
        {
            IEnumerable<object[]> rows = where == null ? t.Rows : new[] { FindRow(t, Eval(where)) }.Where(r => r != null);
            if (orderBy != null)
            {
                int o = ColumnIndex(t, orderBy);
                rows = rows.OrderBy(r => r[o]).ToList();
            }
            Match m;
            if ((m = Regex.Match(list.Trim(), @"^DATALENGTH\(\[?(\w+)\]?\)$", Opt)).Success)
            {
                int c = ColumnIndex(t, m.Groups[1].Value);
                Result(new[] { new Column("", ColType.BigInt) }, rows.Select(r => new object[] { r[c] is Blob ? (object)((Blob)r[c]).Length : null }).ToList());
                return;
            }
            // FILESTREAM の共有はこの機械で演じる: PathName() は値のファイルのこの機械のパス
            if ((m = Regex.Match(list.Trim(), @"^\[?(\w+)\]?\.PathName\(\)\s*,\s*GET_FILESTREAM_TRANSACTION_CONTEXT\(\)$", Opt)).Success)
            {
                int c = ColumnIndex(t, m.Groups[1].Value);
                Result(new[] { new Column("", ColType.NVarChar), new Column("", ColType.VarBinMax) },
                    rows.Select(r => new object[] { ((Blob)r[c]).Path, new byte[16] }).ToList());
                return;
            }
            int[] idx = list.Trim() == "*" ? Enumerable.Range(0, t.Columns.Length).ToArray() : list.Split(',').Select(n => ColumnIndex(t, n.Trim())).ToArray();
            Result(idx.Select(i => t.Columns[i]).ToArray(), rows.Select(r => idx.Select(i => r[i]).ToArray()).ToList());
        }

        /// <summary>bcp が使う: 問い合わせの最初の行の最初の値</summary>
        public static Blob QueryBlob(Instance inst, string query)
        {
            Match m = Regex.Match(query.Trim(), @"^SELECT\s+\[?(\w+)\]?\s+FROM\s+" + Name + @"\s+WHERE\s+\[?ID\]?\s*=\s*(\d+)$", Opt);
            if (!m.Success) throw new SqlError(102, 15, "Incorrect syntax near '" + query + "'.");
            Table t;
            if (!inst.Tables.TryGetValue(Ident(m.Groups[2].Value), out t)) throw new SqlError(208, 16, "オブジェクト名 '" + Ident(m.Groups[2].Value) + "' が無効です。");
            object[] row = FindRow(t, long.Parse(m.Groups[3].Value));
            return row == null ? null : row[ColumnIndex(t, m.Groups[1].Value)] as Blob;
        }
    }

    /// <summary>
    /// このスタブの .bak の形式: "SSTBAK01", ファイル数, 各ファイルの (論理名, 種類, 物理名, 長さ), 続けて各ファイルの中身。
    /// </summary>
    public class BackupFile
    {
        public List<DbFileSize> Files = new List<DbFileSize>();

        public class DbFileSize : DbFile
        {
            public long Size;
        }

        public static long Write(string local, List<DbFile> files, Instance inst)
        {
            long total = 0;
            using (FileStream fs = new FileStream(local, FileMode.Create, FileAccess.Write))
            {
                BinaryWriter w = new BinaryWriter(fs, Encoding.UTF8);
                // FILESTREAM のフォルダ（S）は名前だけを持ち、中身は持たない
                List<DbFile> data = files.Where(f => f.Type != 'S').ToList();
                // This format is the stub's own: SQL Server cannot restore these files, and
                // ReadHeader rejects real backups.
                w.Write(Encoding.ASCII.GetBytes("SSTBAK01"));
                w.Write(files.Count);
                foreach (DbFile f in files)
                {
                    w.Write(f.Logical); w.Write((byte)f.Type); w.Write(f.Physical);
                    w.Write(f.Type == 'S' ? 0 : new FileInfo(inst.MapPath(f.Physical)).Length);
                }
                w.Flush();
                foreach (DbFile f in data)
                    using (FileStream src = new FileStream(inst.MapPath(f.Physical), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        src.CopyTo(fs, 1 << 20);
                        total += src.Length;
                    }
            }
            // Page counts are only bytes / 8192 + 1, so 20000 bytes gives 3, not the pages SQL
            // Server actually reads.
            return total / 8192 + 1;
        }

        public static BackupFile ReadHeader(Stream s)
        {
            BinaryReader r = new BinaryReader(s, Encoding.UTF8);
            if (Encoding.ASCII.GetString(r.ReadBytes(8)) != "SSTBAK01")
                throw new SqlError(3241, 16, "The media family on device is incorrectly formed. SQL Server cannot process this media family.");
            BackupFile b = new BackupFile();
            int n = r.ReadInt32();
            for (int i = 0; i < n; i++)
                b.Files.Add(new DbFileSize { Logical = r.ReadString(), Type = (char)r.ReadByte(), Physical = r.ReadString(), Size = r.ReadInt64() });
            return b;
        }

        /// <summary>ヘッダの後ろの中身を各ファイル（Physical）に書く</summary>
        public long CopyFiles(Stream s, Instance inst)
        {
            byte[] buf = new byte[1 << 20];
            long total = 0;
            foreach (DbFileSize f in Files)
            {
                if (f.Type == 'S') { Directory.CreateDirectory(inst.MapPath(f.Physical)); continue; }
                using (FileStream dst = new FileStream(inst.MapPath(f.Physical), FileMode.Create, FileAccess.Write))
                {
                    long left = f.Size;
                    while (left > 0)
                    {
                        int n = s.Read(buf, 0, (int)Math.Min(buf.Length, left));
                        if (n <= 0) throw new SqlError(3203, 16, "Read on the backup device failed.");
                        dst.Write(buf, 0, n);
                        left -= n;
                    }
                }
                total += f.Size;
            }
            return total / 8192 + 1;
        }
    }
}
