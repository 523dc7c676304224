// Stand-in for the absent CMS framework that loads the module: collection, time, task, log, cache, file, string, number, encoding, enum,
// JSON, expression and property helpers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Lanravia
{
    // ---------- collections ----------
    public class MyDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        /// <summary>The value under the key as a string, or the default when the key is missing or its value is null.</summary>
        public string GetStringValue(TKey key, string defaultValue)
        {
            TValue value;
            if (key == null || !TryGetValue(key, out value) || value == null) return defaultValue;
            return value.ToString();
        }
    }

    // ---------- time / task / log / cache ----------
    public static class TimeHelper
    {
        private static readonly System.Threading.AsyncLocal<DateTime?> FixedNow = new System.Threading.AsyncLocal<DateTime?>();
        /// <summary>The machine clock, unless SetNow fixed the time for the current flow of work.</summary>
        public static DateTime Now { get { return FixedNow.Value ?? DateTime.Now; } }
        /// <summary>Fixes Now for the current flow of work and the tasks it starts (null: the machine clock again),
        /// so the jobs' time-of-day rules can be run at a chosen time.</summary>
        public static void SetNow(DateTime? now) { FixedNow.Value = now; }
        /// <summary>a - b in milliseconds.</summary>
        public static double DateDiffMilliseconds(DateTime a, DateTime b) { return (a - b).TotalMilliseconds; }
        public static string FormatDate(DateTime d) { return d.ToString("yyyy-MM-dd"); }
        public static string FormatTime(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss"); }
    }

    public static class TaskHelper
    {
        /// <summary>Runs the action on the thread pool; a failure is written to the log.</summary>
        public static void Run(Action action)
        {
            Task.Run(() =>
            {
                try { action(); }
                catch (Exception ex) { LogHelper.Write("TaskHelper.Run: " + ex); }
            });
        }
    }

    public static class LogHelper
    {
        /// <summary>Writes the message with the time to standard error (the site's log).</summary>
        public static void Write(string message)
        {
            Console.Error.WriteLine(TimeHelper.FormatTime(TimeHelper.Now) + " " + message);
        }
    }

    /// <summary>Process-wide in-memory cache.</summary>
    public static class CacheHelper
    {
        private static readonly ConcurrentDictionary<string, object> Items = new ConcurrentDictionary<string, object>();

        public static void RemoveStart(string keyPrefix)
        {
            foreach (var key in Items.Keys.Where(k => k.StartsWith(keyPrefix ?? "", StringComparison.Ordinal)).ToList())
            {
                object removed;
                Items.TryRemove(key, out removed);
            }
        }

        /// <summary>The cached value, or the factory's value stored under the key (a null result is not stored).</summary>
        public static T GetOrSet<T>(string key, Func<T> factory)
        {
            object cached;
            if (Items.TryGetValue(key, out cached) && cached is T) return (T)cached;
            var value = factory();
            if (value != null) Items[key] = value;
            return value;
        }
    }

    public static class FileHelper
    {
        public static void EnsureParentDirectory(string filePath)
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir)) Directory.CreateDirectory(dir);
        }
    }

    // ---------- string / number / encoding / enum / json helpers ----------
    public static class StringHelper
    {
        /// <summary>The string cut to at most maxLength characters (null gives "").</summary>
        public static string GetLength2(this string s, int maxLength)
        {
            if (s == null) return "";
            return s.Length > maxLength ? s.Substring(0, maxLength) : s;
        }

        /// <summary>The string without one trailing occurrence of suffix.</summary>
        public static string TrimEnd(this string s, string suffix)
        {
            if (string.IsNullOrEmpty(s) || string.IsNullOrEmpty(suffix)) return s;
            return s.EndsWith(suffix, StringComparison.Ordinal) ? s.Substring(0, s.Length - suffix.Length) : s;
        }
    }

    public static class NumberHelper
    {
        public static string NumPadLeft(int number, int totalWidth) { return number.ToString().PadLeft(totalWidth, '0'); }
    }

    public static class EncodingHelper
    {
        public static string HtmlEncode(string s) { return System.Web.HttpUtility.HtmlEncode(s ?? ""); }
    }

    public static class EnumExtensions
    {
        /// <summary>Every member of the enum of the given value: name and value.</summary>
        public static List<KeyValuePair<string, T>> GetValueEnumList<T>(T anyValueOfTheEnum) where T : struct
        {
            return System.Enum.GetValues(typeof(T)).Cast<T>().Select(v => new KeyValuePair<string, T>(v.ToString(), v)).ToList();
        }

        /// <summary>The member's [Description], or its name when it has none.</summary>
        public static string Lanravia_GetDescription<T>(this T enumValue) where T : struct
        {
            var field = typeof(T).GetField(enumValue.ToString());
            var attr = field == null ? null : (DescriptionAttribute)System.Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attr != null ? attr.Description : enumValue.ToString();
        }
    }

    /// <summary>Extension methods of the host.</summary>
    public static class LanraviaExtensions
    {
        /// <summary>The string cut to at most maxLength characters (null gives "").</summary>
        public static string Lanravia_SubStringPading(this string s, int maxLength) { return StringHelper.GetLength2(s, maxLength); }
        public static string Lanravia_ToJsonString(this object o) { return JsonHelper.ToJsonString(o); }
        /// <summary>Adds every entry of source to target, replacing the value of a key target already has; returns target.</summary>
        public static MyDictionary<TKey, TValue> Lanravia_AddRangeOrCover<TKey, TValue>(this MyDictionary<TKey, TValue> target, MyDictionary<TKey, TValue> source)
        {
            if (source != null)
                foreach (var item in source) target[item.Key] = item.Value;
            return target;
        }
    }

    public static class JsonHelper
    {
        public static T StringToJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
        public static string ToJsonString(object o) { return JsonConvert.SerializeObject(o); }
        public static MyDictionary<string, object> JsonToMyDictionary(string json)
        {
            return JsonConvert.DeserializeObject<MyDictionary<string, object>>(json) ?? new MyDictionary<string, object>();
        }
    }

    public static class MyExtensions
    {
        public static Expression<Func<T, bool>> True<T>() { return m => true; }

        /// <summary>left AND right as one lambda: right's parameter is replaced by left's, so the result stays a plain expression tree.</summary>
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            var body = new ParameterRebinder(right.Parameters[0], left.Parameters[0]).Visit(right.Body);
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left.Body, body), left.Parameters);
        }

        private class ParameterRebinder : ExpressionVisitor
        {
            private readonly ParameterExpression from, to;
            public ParameterRebinder(ParameterExpression from, ParameterExpression to) { this.from = from; this.to = to; }
            protected override Expression VisitParameter(ParameterExpression node) { return node == from ? to : base.VisitParameter(node); }
        }
    }

    public static class PropertyHelper
    {
        /// <summary>Adds the name of the property the lambda reads, with its flag (true marks the key column).</summary>
        public static void AddProperty<T>(this Dictionary<string, bool> dic, Expression<Func<T, object>> property, bool isKey = false)
        {
            dic[GetMemberName(property.Body)] = isKey;
        }

        internal static string GetMemberName(Expression body)
        {
            var unary = body as UnaryExpression;
            if (unary != null) body = unary.Operand;
            var member = body as MemberExpression;
            if (member == null) throw new ArgumentException("not a property access: " + body);
            return member.Member.Name;
        }
    }
}
