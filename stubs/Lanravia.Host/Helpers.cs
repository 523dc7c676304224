// Stand-in for the absent CMS framework that loads the module: collections, time, task, log, cache, file, string, enum and JSON helpers.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Lanravia
{
    // ---------- collections ----------
    public class MyDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public string GetStringValue(TKey key, string defaultValue) { throw null; }
    }

    // ---------- time / task / log / cache ----------
    public static class TimeHelper
    {
        public static DateTime Now { get { throw null; } }
        public static double DateDiffMilliseconds(DateTime a, DateTime b) { throw null; }
        public static string FormatDate(DateTime d) { throw null; }
        public static string FormatTime(DateTime d) { throw null; }
    }

    public static class TaskHelper
    {
        public static void Run(Action action) { throw null; }
    }

    public static class LogHelper
    {
        public static void Write(string message) { throw null; }
    }

    public static class CacheHelper
    {
        public static void RemoveStart(string keyPrefix) { throw null; }
        public static T GetOrSet<T>(string key, Func<T> factory) { throw null; }
    }

    public static class FileHelper
    {
        public static void EnsureParentDirectory(string filePath) { throw null; }
    }

    // ---------- string / number / encoding / enum / json helpers ----------
    public static class StringHelper
    {
        public static string GetLength2(this string s, int maxLength) { throw null; }
        public static string TrimEnd(this string s, string suffix) { throw null; }
    }

    public static class NumberHelper
    {
        public static string NumPadLeft(int number, int totalWidth) { throw null; }
    }

    public static class EncodingHelper
    {
        public static string HtmlEncode(string s) { throw null; }
    }

    public static class EnumExtensions
    {
        public static List<KeyValuePair<string, T>> GetValueEnumList<T>(T anyValueOfTheEnum) where T : struct { throw null; }
        public static string Lanravia_GetDescription<T>(this T enumValue) where T : struct { throw null; }
    }

    /// <summary>Extension methods of the host.</summary>
    public static class LanraviaExtensions
    {
        public static string Lanravia_SubStringPading(this string s, int maxLength) { throw null; }
        public static string Lanravia_ToJsonString(this object o) { throw null; }
        public static MyDictionary<TKey, TValue> Lanravia_AddRangeOrCover<TKey, TValue>(this MyDictionary<TKey, TValue> target, MyDictionary<TKey, TValue> source) { throw null; }
    }

    public static class JsonHelper
    {
        public static T StringToJson<T>(string json) { throw null; }
        public static string ToJsonString(object o) { throw null; }
        public static MyDictionary<string, object> JsonToMyDictionary(string json) { throw null; }
    }

    public static class MyExtensions
    {
        public static Expression<Func<T, bool>> True<T>() { throw null; }
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right) { throw null; }
    }

    public static class PropertyHelper
    {
        public static void AddProperty<T>(this Dictionary<string, bool> dic, Expression<Func<T, object>> property, bool isKey = false) { throw null; }
    }
}
