// Stand-in for the absent CMS framework that loads the module: data layer Lanravia.MySystemData, an in-memory store.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Lanravia.MySystemData
{
    public abstract class MyDataHelperAbstract
    {
        public static bool IsUnicode;
        public static string ColumnType_DateTime;
        public static string ColumnType_LimitText;
        public static string ColumnType_LongText;
    }

    public class MyDataParameter
    {
        public MyDataParameter(string name, object value) { }
    }

    /// <summary>the type of MySystemDataServiceBase.WriteContext. Must be a DbContext.</summary>
    public class WriteDbContext : DbContext
    {
        public bool InsertEntity<T>(T model) where T : class { throw null; }
        public bool UpdateEntity<T>(T model) where T : class { throw null; }
        public bool DeleteEntity<T>(Expression<Func<T, bool>> where) where T : class { throw null; }
        public string GetPlaceholder(string name) { throw null; }
        public int ExecuteSqlCommand(string sql, params MyDataParameter[] parameters) { throw null; }
    }

    public abstract class MySystemDataServiceBase : MyDataHelperAbstract
    {
        public static WriteDbContext WriteContext { get { throw null; } }
    }

    public abstract class MySystemDataServiceBase<T> : MySystemDataServiceBase where T : class
    {
        public virtual void ModelCreating(DbModelBuilder builder) { }

        public static IList<T> GetAllList(int pagesize, Expression<Func<T, bool>> where = null, Expression<Func<T, object>> OrderByDescending = null, bool isDesc = false) { throw null; }
        public static IList<T> GetAllList(int count, Expression<Func<T, bool>> linqWhere, Dictionary<Expression<Func<T, object>>, bool> linqOrder) { throw null; }
        public static IList<T> GetAllList(int pageSize, int pageIndex, out long doCount, Expression<Func<T, object>> linqOrder = null, bool isDesc = false, Expression<Func<T, bool>> linqWhere = null) { throw null; }
        public static IList<T> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<Expression<Func<T, object>>, bool> linqOrder, Expression<Func<T, bool>> linqWhere = null) { throw null; }
        public static long GetCount(Expression<Func<T, bool>> linqWhere = null) { throw null; }
        public static IList<TSelect> GetDistinctEntity<TKey, TSelect>(Expression<Func<T, TKey>> distinctKeySelector, Expression<Func<T, bool>> linqWhere, Expression<Func<IGrouping<TKey, T>, TSelect>> linqSelect) { throw null; }
        public static long GetDistinctCount<TKey>(Expression<Func<T, TKey>> distinctKeySelector, Expression<Func<T, bool>> linqWhere = null) { throw null; }
    }
}
