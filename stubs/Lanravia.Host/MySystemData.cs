// Stand-in for the absent CMS framework that loads the module: data layer Lanravia.MySystemData, an in-memory store.
// One table per exact entity type (a derived entity class is a table of its own), kept for the life of the process.
// Reads hand out copies, as a database does, so only UpdateEntity changes a stored row.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Lanravia.MySystemData
{
    public abstract class MyDataHelperAbstract
    {
        /// <summary>Text columns store Unicode.</summary>
        public static bool IsUnicode = true;
        public static string ColumnType_DateTime = "datetime";
        public static string ColumnType_LimitText = "nvarchar(255)";
        public static string ColumnType_LongText = "ntext";
    }

    public class MyDataParameter
    {
        public MyDataParameter(string name, object value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    /// <summary>One table of the in-memory store: its rows and the last ID handed out.</summary>
    internal sealed class MemoryTable
    {
        public readonly object Sync = new object();
        public readonly List<object> Rows = new List<object>();
        public long LastId;

        /// <summary>The stored rows as they are now (rows are replaced, never changed in place, so the list may be read outside the lock).</summary>
        public List<T> Snapshot<T>() { lock (Sync) return Rows.Cast<T>().ToList(); }

        /// <summary>Stores a copy of the model under the next ID and sets that ID on the model. Call inside the lock.</summary>
        public void Add(object model)
        {
            MemoryStore.SetId(model, ++LastId);
            Rows.Add(MemoryStore.Copy(model));
        }
    }

    internal static class MemoryStore
    {
        private static readonly ConcurrentDictionary<Type, MemoryTable> Tables = new ConcurrentDictionary<Type, MemoryTable>();
        private static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static MemoryTable Table(Type entityType) { return Tables.GetOrAdd(entityType, t => new MemoryTable()); }

        /// <summary>A copy of the row (entities hold only values and strings, so a shallow copy is a full one).</summary>
        public static object Copy(object row) { return CloneMethod.Invoke(row, null); }
        public static T Copy<T>(T row) { return (T)Copy((object)row); }

        private static PropertyInfo IdProperty(Type t)
        {
            var p = t.GetProperty("ID");
            if (p == null) throw new InvalidOperationException(t.Name + " has no ID property.");
            return p;
        }
        public static long GetId(object model) { return Convert.ToInt64(IdProperty(model.GetType()).GetValue(model)); }
        public static void SetId(object model, long id)
        {
            var p = IdProperty(model.GetType());
            p.SetValue(model, Convert.ChangeType(id, p.PropertyType));
        }
    }

    /// <summary>The type of MySystemDataServiceBase.WriteContext: a DbContext (BulkMerge takes one) whose entity
    /// methods work on the in-memory store. It never opens its connection: there is no database.</summary>
    public class WriteDbContext : DbContext
    {
        static WriteDbContext() { Database.SetInitializer<WriteDbContext>(null); }

        public WriteDbContext() : base("Data Source=in-memory-store-no-database") { }

        public bool InsertEntity<T>(T model) where T : class
        {
            var table = MemoryStore.Table(model.GetType());
            lock (table.Sync) table.Add(model);
            return true;
        }

        /// <summary>Replaces the stored row with the model's ID by a copy of the model; false when no row has that ID.</summary>
        public bool UpdateEntity<T>(T model) where T : class
        {
            var table = MemoryStore.Table(model.GetType());
            var id = MemoryStore.GetId(model);
            lock (table.Sync)
            {
                var index = table.Rows.FindIndex(r => MemoryStore.GetId(r) == id);
                if (index < 0) return false;
                table.Rows[index] = MemoryStore.Copy(model);
                return true;
            }
        }

        /// <summary>Deletes every row matching the predicate; true when at least one row was deleted.</summary>
        public bool DeleteEntity<T>(Expression<Func<T, bool>> where) where T : class
        {
            var match = where.Compile();
            var table = MemoryStore.Table(typeof(T));
            lock (table.Sync) return table.Rows.RemoveAll(r => match((T)r)) > 0;
        }

        public string GetPlaceholder(string name) { return "@" + name; }

        public int ExecuteSqlCommand(string sql, params MyDataParameter[] parameters)
        {
            throw new NotSupportedException("The in-memory data layer has no database, so it can't run SQL: " + sql);
        }
    }

    public abstract class MySystemDataServiceBase : MyDataHelperAbstract
    {
        private static readonly Lazy<WriteDbContext> Context = new Lazy<WriteDbContext>(() => new WriteDbContext());
        public static WriteDbContext WriteContext { get { return Context.Value; } }
    }

    public abstract class MySystemDataServiceBase<T> : MySystemDataServiceBase where T : class
    {
        /// <summary>EF mapping of the entity; the in-memory store never calls it.</summary>
        public virtual void ModelCreating(DbModelBuilder builder) { }

        private static IQueryable<T> Query(Expression<Func<T, bool>> where)
        {
            var rows = MemoryStore.Table(typeof(T)).Snapshot<T>().AsQueryable();
            return where == null ? rows : rows.Where(where);
        }

        private static IOrderedQueryable<T> Order(IQueryable<T> rows, Dictionary<Expression<Func<T, object>>, bool> order)
        {
            IOrderedQueryable<T> sorted = null;
            foreach (var item in order ?? new Dictionary<Expression<Func<T, object>>, bool>())
            {
                if (sorted == null) sorted = item.Value ? rows.OrderByDescending(item.Key) : rows.OrderBy(item.Key);
                else sorted = item.Value ? sorted.ThenByDescending(item.Key) : sorted.ThenBy(item.Key);
            }
            return sorted ?? rows.OrderBy(m => MemoryStore.GetId(m));
        }

        private static Dictionary<Expression<Func<T, object>>, bool> OneOrder(Expression<Func<T, object>> order, bool isDesc)
        {
            var dic = new Dictionary<Expression<Func<T, object>>, bool>();
            if (order != null) dic.Add(order, isDesc);
            return dic;
        }

        private static IList<T> Copies(IEnumerable<T> rows) { return rows.Select(MemoryStore.Copy).ToList(); }

        /// <summary>At most pagesize rows (0: all) matching where, ordered by the lambda (descending when isDesc; by ID when none).</summary>
        public static IList<T> GetAllList(int pagesize, Expression<Func<T, bool>> where = null, Expression<Func<T, object>> OrderByDescending = null, bool isDesc = false)
        {
            return GetAllList(pagesize, where, OneOrder(OrderByDescending, isDesc));
        }

        /// <summary>At most count rows (0: all) matching linqWhere, ordered by each lambda in turn (true: descending).</summary>
        public static IList<T> GetAllList(int count, Expression<Func<T, bool>> linqWhere, Dictionary<Expression<Func<T, object>>, bool> linqOrder)
        {
            IQueryable<T> rows = Order(Query(linqWhere), linqOrder);
            if (count > 0) rows = rows.Take(count);
            return Copies(rows);
        }

        /// <summary>Page pageIndex (from 1) of pageSize rows; doCount is the number of all matching rows.</summary>
        public static IList<T> GetAllList(int pageSize, int pageIndex, out long doCount, Expression<Func<T, object>> linqOrder = null, bool isDesc = false, Expression<Func<T, bool>> linqWhere = null)
        {
            return GetAllList(pageSize, pageIndex, out doCount, OneOrder(linqOrder, isDesc), linqWhere);
        }

        public static IList<T> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<Expression<Func<T, object>>, bool> linqOrder, Expression<Func<T, bool>> linqWhere = null)
        {
            var rows = Query(linqWhere);
            doCount = rows.LongCount();
            IQueryable<T> page = Order(rows, linqOrder);
            if (pageSize > 0) page = page.Skip((Math.Max(pageIndex, 1) - 1) * pageSize).Take(pageSize);
            return Copies(page);
        }

        public static long GetCount(Expression<Func<T, bool>> linqWhere = null) { return Query(linqWhere).LongCount(); }

        /// <summary>The matching rows grouped by the key, each group projected by linqSelect.</summary>
        public static IList<TSelect> GetDistinctEntity<TKey, TSelect>(Expression<Func<T, TKey>> distinctKeySelector, Expression<Func<T, bool>> linqWhere, Expression<Func<IGrouping<TKey, T>, TSelect>> linqSelect)
        {
            return Copies(Query(linqWhere)).AsQueryable().GroupBy(distinctKeySelector).Select(linqSelect).ToList();
        }

        /// <summary>The number of distinct keys among the matching rows.</summary>
        public static long GetDistinctCount<TKey>(Expression<Func<T, TKey>> distinctKeySelector, Expression<Func<T, bool>> linqWhere = null)
        {
            return Query(linqWhere).Select(distinctKeySelector).Distinct().LongCount();
        }
    }
}
