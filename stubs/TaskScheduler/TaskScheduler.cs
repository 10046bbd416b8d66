// スタブ（stand-in）: Windows のタスク スケジューラ（ホストのサービス）の代わり（README 参照）。
// FormSet, FormMonths, Tasks が呼ぶメンバーだけを持つ。保存したタスクは設定のフォルダ
// （環境変数 SQLSERVERTASK_TASKS、既定は ~/.local/share/TaskScheduler）に一つのファイルとして残す。
// タスクは保存されるだけで、起動はされない（保存されたプログラムと引数が、サービスが起動するもの）。
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace TaskScheduler
{
    public enum TriggerType
    {
        TASK_TIME_TRIGGER_ONCE = 0,
        TASK_TIME_TRIGGER_DAILY = 1,
        TASK_TIME_TRIGGER_WEEKLY = 2,
        TASK_TIME_TRIGGER_MONTHLYDATE = 3,
        TASK_TIME_TRIGGER_MONTHLYDOW = 4,
        TASK_EVENT_TRIGGER_ON_IDLE = 5,
        TASK_EVENT_TRIGGER_AT_SYSTEMSTART = 6,
        TASK_EVENT_TRIGGER_AT_LOGON = 7
    }

    [Flags]
    public enum DaysOfTheWeek : short
    {
        TASK_SUNDAY = 0x01, TASK_MONDAY = 0x02, TASK_TUESDAY = 0x04, TASK_WEDNESDAY = 0x08,
        TASK_THURSDAY = 0x10, TASK_FRIDAY = 0x20, TASK_SATURDAY = 0x40,
        Sunday = TASK_SUNDAY, Monday = TASK_MONDAY, Tuesday = TASK_TUESDAY, Wednesday = TASK_WEDNESDAY,
        Thursday = TASK_THURSDAY, Friday = TASK_FRIDAY, Saturday = TASK_SATURDAY
    }

    [Flags]
    public enum MonthsOfTheYear : short
    {
        January = 0x01, February = 0x02, March = 0x04, April = 0x08, May = 0x10, June = 0x20,
        July = 0x40, August = 0x80, September = 0x100, October = 0x200, November = 0x400, December = 0x800
    }

    public enum WhichWeek : short
    {
        TASK_FIRST_WEEK = 1, TASK_SECOND_WEEK = 2, TASK_THIRD_WEEK = 3, TASK_FOURTH_WEEK = 4, TASK_LAST_WEEK = 5
    }

    [Flags]
    public enum TaskFlags
    {
        SystemRequired = 0x1000
    }

    public struct DailyData { public short DaysInterval; }
    public struct WeeklyData { public short WeeksInterval; public DaysOfTheWeek DaysOfTheWeek; }
    public struct MonthlyDateData { public int Days; public MonthsOfTheYear Months; }
    public struct MonthlyDOWData { public WhichWeek WhichWeek; public DaysOfTheWeek DaysOfTheWeek; public MonthsOfTheYear Months; }

    /// <summary>トリガーの種類ごとの値</summary>
    public struct TriggerData
    {
        public DailyData daily;
        public WeeklyData weekly;
        public MonthlyDateData monthlyDate;
        public MonthlyDOWData monthlyDOW;
    }

    public abstract class Trigger : ICloneable
    {
        private DateTime _beginDate = DateTime.Today;
        public TriggerType Type;
        public TriggerData Data;
        public TimeSpan StartTime;

        /// <summary>開始日（日付だけを持つ）</summary>
        public DateTime BeginDate
        {
            get { return _beginDate; }
            set { _beginDate = value.Date; }
        }

        protected void SetStart(short hour, short minute)
        {
            StartTime = new TimeSpan(hour, minute, 0);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        private static readonly string[] DayNames = { "日", "月", "火", "水", "木", "金", "土" };
        private static readonly string[] WeekNames = { "", "第1", "第2", "第3", "第4", "最終" };

        private static string Days(DaysOfTheWeek d)
        {
            return string.Join("・", Enumerable.Range(0, 7).Where(i => ((int)d & (1 << i)) != 0).Select(i => DayNames[i]));
        }

        private static string Months(MonthsOfTheYear m)
        {
            if ((int)m == 0xFFF) return "毎月";
            return string.Join("・", Enumerable.Range(0, 12).Where(i => ((int)m & (1 << i)) != 0).Select(i => (i + 1) + "月"));
        }

        /// <summary>読める日本語の説明</summary>
        public override string ToString()
        {
            string time = StartTime.ToString(@"hh\:mm");
            switch (Type)
            {
                case TriggerType.TASK_TIME_TRIGGER_ONCE:
                    return BeginDate.ToString("yyyy/MM/dd") + " " + time + " に1回実行";
                case TriggerType.TASK_TIME_TRIGGER_DAILY:
                    return Data.daily.DaysInterval + " 日ごとの " + time + " に実行";
                case TriggerType.TASK_TIME_TRIGGER_WEEKLY:
                    return Data.weekly.WeeksInterval + " 週ごとの " + Days(Data.weekly.DaysOfTheWeek) + "曜日の " + time + " に実行";
                case TriggerType.TASK_TIME_TRIGGER_MONTHLYDATE:
                    string days = string.Join("・", Enumerable.Range(0, 31).Where(i => (Data.monthlyDate.Days & (1 << i)) != 0).Select(i => (i + 1).ToString()));
                    return Months(Data.monthlyDate.Months) + "の " + days + " 日の " + time + " に実行";
                case TriggerType.TASK_TIME_TRIGGER_MONTHLYDOW:
                    return Months(Data.monthlyDOW.Months) + "の " + WeekNames[(int)Data.monthlyDOW.WhichWeek] + " " + Days(Data.monthlyDOW.DaysOfTheWeek) + "曜日の " + time + " に実行";
            }
            return Type.ToString();
        }

        internal string Serialize()
        {
            return string.Join(";", (int)Type, BeginDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), StartTime.ToString(@"hh\:mm"),
                Data.daily.DaysInterval, Data.weekly.WeeksInterval, (int)Data.weekly.DaysOfTheWeek, Data.monthlyDate.Days, (int)Data.monthlyDate.Months,
                (int)Data.monthlyDOW.WhichWeek, (int)Data.monthlyDOW.DaysOfTheWeek, (int)Data.monthlyDOW.Months);
        }

        internal static Trigger Deserialize(string s)
        {
            string[] p = s.Split(';');
            Trigger t;
            switch ((TriggerType)int.Parse(p[0]))
            {
                case TriggerType.TASK_TIME_TRIGGER_ONCE: t = new RunOnceTrigger(DateTime.Today); break;
                case TriggerType.TASK_TIME_TRIGGER_DAILY: t = new DailyTrigger(0, 0, 1); break;
                case TriggerType.TASK_TIME_TRIGGER_WEEKLY: t = new WeeklyTrigger(0, 0, 0, 1); break;
                case TriggerType.TASK_TIME_TRIGGER_MONTHLYDATE: t = new MonthlyTrigger(0, 0, new int[0]); break;
                default: t = new MonthlyDOWTrigger(0, 0, 0, WhichWeek.TASK_FIRST_WEEK); break;
            }
            t.BeginDate = DateTime.ParseExact(p[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            t.StartTime = TimeSpan.Parse(p[2], CultureInfo.InvariantCulture);
            t.Data.daily.DaysInterval = short.Parse(p[3]);
            t.Data.weekly.WeeksInterval = short.Parse(p[4]);
            t.Data.weekly.DaysOfTheWeek = (DaysOfTheWeek)int.Parse(p[5]);
            t.Data.monthlyDate.Days = int.Parse(p[6]);
            t.Data.monthlyDate.Months = (MonthsOfTheYear)int.Parse(p[7]);
            t.Data.monthlyDOW.WhichWeek = (WhichWeek)int.Parse(p[8]);
            t.Data.monthlyDOW.DaysOfTheWeek = (DaysOfTheWeek)int.Parse(p[9]);
            t.Data.monthlyDOW.Months = (MonthsOfTheYear)int.Parse(p[10]);
            return t;
        }
    }

    public class RunOnceTrigger : Trigger
    {
        public RunOnceTrigger(DateTime runTime)
        {
            Type = TriggerType.TASK_TIME_TRIGGER_ONCE;
            BeginDate = runTime;
            SetStart((short)runTime.Hour, (short)runTime.Minute);
        }
    }

    public class DailyTrigger : Trigger
    {
        public DailyTrigger(short hour, short minutes, short daysInterval)
        {
            Type = TriggerType.TASK_TIME_TRIGGER_DAILY;
            SetStart(hour, minutes);
            Data.daily.DaysInterval = daysInterval;
        }
    }

    public class WeeklyTrigger : Trigger
    {
        public WeeklyTrigger(short hour, short minutes, DaysOfTheWeek daysOfTheWeek, short weeksInterval)
        {
            Type = TriggerType.TASK_TIME_TRIGGER_WEEKLY;
            SetStart(hour, minutes);
            Data.weekly.DaysOfTheWeek = daysOfTheWeek;
            Data.weekly.WeeksInterval = weeksInterval;
        }
    }

    public class MonthlyTrigger : Trigger
    {
        /// <summary>日（1～31）の一覧の毎月（月の指定がなければ 12 か月すべて）</summary>
        public MonthlyTrigger(short hour, short minutes, int[] daysOfMonth, MonthsOfTheYear months = (MonthsOfTheYear)0xFFF)
        {
            Type = TriggerType.TASK_TIME_TRIGGER_MONTHLYDATE;
            SetStart(hour, minutes);
            foreach (int d in daysOfMonth) Data.monthlyDate.Days |= 1 << (d - 1);
            Data.monthlyDate.Months = months;
        }
    }

    public class MonthlyDOWTrigger : Trigger
    {
        public MonthlyDOWTrigger(short hour, short minutes, DaysOfTheWeek daysOfTheWeek, WhichWeek whichWeeks, MonthsOfTheYear months = (MonthsOfTheYear)0xFFF)
        {
            Type = TriggerType.TASK_TIME_TRIGGER_MONTHLYDOW;
            SetStart(hour, minutes);
            Data.monthlyDOW.DaysOfTheWeek = daysOfTheWeek;
            Data.monthlyDOW.WhichWeek = whichWeeks;
            Data.monthlyDOW.Months = months;
        }
    }

    public class TriggerList
    {
        private readonly List<Trigger> _list = new List<Trigger>();

        public int Count
        {
            get { return _list.Count; }
        }

        public Trigger this[int index]
        {
            get { return _list[index]; }
            set { _list[index] = value; }
        }

        public int Add(Trigger trigger)
        {
            _list.Add(trigger);
            return _list.Count - 1;
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }
    }

    public class Task
    {
        internal Task(string name)
        {
            Name = name;
            Triggers = new TriggerList();
        }

        public string Name { get; private set; }
        public string ApplicationName { get; set; } = "";
        public string Parameters { get; set; } = "";
        public string Comment { get; set; } = "";
        public string Creator { get; set; } = "";
        public string WorkingDirectory { get; set; } = "";
        public ProcessPriorityClass Priority { get; set; } = ProcessPriorityClass.Normal;
        public bool Hidden { get; set; }
        public TaskFlags Flags { get; set; }
        public TriggerList Triggers { get; private set; }

        /// <summary>実行するアカウント（"" はシステム）。パスワードはこのスタブでは残さない。</summary>
        public string AccountName { get; private set; } = "";

        public void SetAccountInformation(string accountName, string password)
        {
            AccountName = accountName ?? "";
        }

        public void Save()
        {
            Directory.CreateDirectory(ScheduledTasks.Folder);
            List<string> lines = new List<string> {
                "ApplicationName=" + ApplicationName, "Parameters=" + Parameters, "Comment=" + Comment, "Creator=" + Creator,
                "WorkingDirectory=" + WorkingDirectory, "Priority=" + Priority, "Hidden=" + Hidden, "Flags=" + (int)Flags, "AccountName=" + AccountName };
            for (int i = 0; i < Triggers.Count; i++) lines.Add("Trigger=" + Triggers[i].Serialize());
            File.WriteAllLines(ScheduledTasks.PathOf(Name), lines, Encoding.UTF8);
        }

        internal static Task Load(string name)
        {
            Task t = new Task(name);
            foreach (string line in File.ReadAllLines(ScheduledTasks.PathOf(name), Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                string key = line.Substring(0, eq), value = line.Substring(eq + 1);
                switch (key)
                {
                    case "ApplicationName": t.ApplicationName = value; break;
                    case "Parameters": t.Parameters = value; break;
                    case "Comment": t.Comment = value; break;
                    case "Creator": t.Creator = value; break;
                    case "WorkingDirectory": t.WorkingDirectory = value; break;
                    case "Priority": t.Priority = (ProcessPriorityClass)Enum.Parse(typeof(ProcessPriorityClass), value); break;
                    case "Hidden": t.Hidden = bool.Parse(value); break;
                    case "Flags": t.Flags = (TaskFlags)int.Parse(value); break;
                    case "AccountName": t.AccountName = value; break;
                    case "Trigger": t.Triggers.Add(Trigger.Deserialize(value)); break;
                }
            }
            return t;
        }
    }

    public class ScheduledTasks
    {
        internal static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("SQLSERVERTASK_TASKS");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskScheduler") : dir;
            }
        }

        internal static string PathOf(string name)
        {
            return Path.Combine(Folder, name + ".job");
        }

        /// <summary>保存されたタスクの名前（.job 付き）</summary>
        public string[] GetTaskList()
        {
            if (!Directory.Exists(Folder)) return new string[0];
            return Directory.GetFiles(Folder, "*.job").Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        /// <summary>新しいタスク。Save() で保存される。</summary>
        public Task CreateTask(string name)
        {
            if (File.Exists(PathOf(name))) throw new ArgumentException("タスク " + name + " は既にあります。");
            return new Task(name);
        }

        /// <summary>保存されたタスク。なければ null。</summary>
        public Task OpenTask(string name)
        {
            return File.Exists(PathOf(name)) ? Task.Load(name) : null;
        }
    }
}
