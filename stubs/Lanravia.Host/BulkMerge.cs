// Small replacement for Z.EntityFramework.Extensions (paid package, not served): BulkMerge and BulkOperation<T>,
// merging into the in-memory store of the data-layer stand-in (Lanravia.MySystemData).
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Lanravia;
using Lanravia.MySystemData;

public static class DbContextExtensions
{
    /// <summary>For each entity: every stored row whose ColumnPrimaryKeyExpression members equal the entity's gets the
    /// ColumnInputExpression members written; with no such row the entity's key and input members are inserted as a new
    /// row when InsertIfNotExists (the new ID is written back when AutoMapOutputDirection).</summary>
    public static void BulkMerge<T>(this DbContext context, IEnumerable<T> entities, Action<Z.BulkOperations.BulkOperation<T>> options) where T : class
    {
        var operation = new Z.BulkOperations.BulkOperation<T>();
        if (options != null) options(operation);
        if (operation.ColumnPrimaryKeyExpression == null || operation.ColumnInputExpression == null)
            throw new ArgumentException("BulkMerge needs ColumnPrimaryKeyExpression and ColumnInputExpression.");
        var keys = Members(operation.ColumnPrimaryKeyExpression);
        var inputs = Members(operation.ColumnInputExpression);
        foreach (var entity in entities)
        {
            var type = entity.GetType();
            var table = MemoryStore.Table(type);
            lock (table.Sync)
            {
                var matched = false;
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    var row = table.Rows[i];
                    if (!keys.All(k => Equals(Get(row, k), Get(entity, k)))) continue;
                    var updated = MemoryStore.Copy(row);
                    foreach (var name in inputs) Set(updated, name, Get(entity, name));
                    table.Rows[i] = updated;
                    matched = true;
                }
                if (matched || !operation.InsertIfNotExists) continue;
                var inserted = Activator.CreateInstance(type);
                foreach (var name in keys.Union(inputs)) Set(inserted, name, Get(entity, name));
                table.Add(inserted);
                if (operation.AutoMapOutputDirection) MemoryStore.SetId(entity, MemoryStore.GetId(inserted));
            }
        }
    }

    /// <summary>Property names of `m => new { m.A, B = m.B }` or `m => m.A`.</summary>
    private static List<string> Members<T>(Expression<Func<T, object>> columns)
    {
        var created = columns.Body as NewExpression;
        if (created == null) return new List<string> { PropertyHelper.GetMemberName(columns.Body) };
        return created.Arguments.Select(PropertyHelper.GetMemberName).ToList();
    }

    private static object Get(object o, string name) { return o.GetType().GetProperty(name).GetValue(o); }
    private static void Set(object o, string name, object value) { o.GetType().GetProperty(name).SetValue(o, value); }
}

namespace Z.BulkOperations
{
    public class BulkOperation<T>
    {
        /// <summary>Write generated values (the new ID) back onto inserted entities; on by default as in the package.</summary>
        public bool AutoMapOutputDirection { get; set; } = true;
        /// <summary>Rows per round trip to a database; the in-memory store takes every row at once.</summary>
        public int BatchSize { get; set; }
        /// <summary>Context to run on; the in-memory store is the same whichever context is given.</summary>
        public Func<DbContext, DbContext> ContextFactory { get; set; }
        public bool InsertIfNotExists { get; set; }
        public Expression<Func<T, object>> ColumnPrimaryKeyExpression { get; set; }
        public Expression<Func<T, object>> ColumnInputExpression { get; set; }
    }
}
