// Small replacement for Z.EntityFramework.Extensions (paid package, not served): BulkMerge and BulkOperation<T>.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

public static class DbContextExtensions
{
    public static void BulkMerge<T>(this DbContext context, IEnumerable<T> entities, Action<Z.BulkOperations.BulkOperation<T>> options) where T : class { throw null; }
}

namespace Z.BulkOperations
{
    public class BulkOperation<T>
    {
        public bool AutoMapOutputDirection { get; set; }
        public int BatchSize { get; set; }
        public Func<DbContext, DbContext> ContextFactory { get; set; }
        public bool InsertIfNotExists { get; set; }
        public Expression<Func<T, object>> ColumnPrimaryKeyExpression { get; set; }
        public Expression<Func<T, object>> ColumnInputExpression { get; set; }
    }
}
