/*
 * Maps the visit statistics entity VisitAnalyticsDayHourGroup to a table named after its type, and
 * provides static insert, update, bulk merge, delete and lookup operations on it. Every write goes
 * through the shared WriteContext from MySystemDataServiceBase. Reads go through the base
 * GetAllList. Excel merges incoming rows on AnalyticsDay, so one row per AnalyticsDay value is
 * kept in step with the list passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using System.Web;
using Lanravia.MySystemData;
using Lanravia.Models;
namespace Lanravia.DAL
{
    /// <summary>
    /// 按天时段访问统计服务类.
    /// </summary>
    public class VisitAnalyticsDayHourGroupServices : MySystemDataServiceBase<VisitAnalyticsDayHourGroup>
    {
        /// <summary>
        /// 获取数据库表名称.
        /// </summary>
        public static string TableName()
        {
            // The table name is the entity type name in lower case, e.g.
            // "visitanalyticsdayhourgroup"; ModelCreating passes it to ToTable, so renaming the
            // class renames the table.
            return typeof(VisitAnalyticsDayHourGroup).Name.ToLower();
        }

        /// <summary>
        /// 创建数据库表和表列.
        /// </summary>
        /// <param name="builder">数据模域构架器.</param>
        public override void ModelCreating(DbModelBuilder builder)
        {
            //表名
            builder.Entity<VisitAnalyticsDayHourGroup>().ToTable(TableName());
            //定义主键
            builder.Entity<VisitAnalyticsDayHourGroup>().HasKey(m => m.ID);

            //定义表列
            builder.Entity<VisitAnalyticsDayHourGroup>().Property(u => u.ID).IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired(); //自增ID

            // AnalyticsDay and AddTime are both required and take their default from the base
            // class's ColumnType_DateTime.
            builder.Entity<VisitAnalyticsDayHourGroup>().Property(u => u.AnalyticsDay)
                .IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);

            // The three view counters are required and default to 0, so a row inserted without
            // them stores zeros.
            builder.Entity<VisitAnalyticsDayHourGroup>().Property(u => u.PageViews).IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired().HasDefaultValue(0);

            builder.Entity<VisitAnalyticsDayHourGroup>().Property(u => u.IPViews).IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired().HasDefaultValue(0);

            builder.Entity<VisitAnalyticsDayHourGroup>().Property(u => u.ClientIdViews).IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired().HasDefaultValue(0);

            builder.Entity<VisitAnalyticsDayHourGroup>().Property(u => u.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired().HasDefaultValue(ColumnType_DateTime);

            // The index on AnalyticsDay backs the column that Excel uses as its merge key.
            builder.Entity<VisitAnalyticsDayHourGroup>().HasIndex(m => m.AnalyticsDay);
        }

        /// <summary>
        /// 获取数据列.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, bool> GetDataColumn()
        {
            // Entries are added in column order, and ID is the only entry flagged true.
            Dictionary<string, bool> dictcolumn = new Dictionary<string, bool>();

            PropertyHelper.AddProperty<VisitAnalyticsDayHourGroup>(dictcolumn, m => m.ID, true);
            PropertyHelper.AddProperty<VisitAnalyticsDayHourGroup>(dictcolumn, m => m.AnalyticsDay, false);
            PropertyHelper.AddProperty<VisitAnalyticsDayHourGroup>(dictcolumn, m => m.PageViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsDayHourGroup>(dictcolumn, m => m.IPViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsDayHourGroup>(dictcolumn, m => m.ClientIdViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsDayHourGroup>(dictcolumn, m => m.AddTime, false);

            return dictcolumn;
        }

        /// <summary>
        /// 添加.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static long Insert(VisitAnalyticsDayHourGroup model)
        {
            // On success this returns the ID the model carries after InsertEntity. On failure it
            // returns -1, so callers must check for -1 rather than rely on a valid key.
            if (WriteContext.InsertEntity(model))
            {
                return model.ID;
            }
            return -1;
        }

        /// <summary>
        /// 修改.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(VisitAnalyticsDayHourGroup model)
        {
            // The result of UpdateEntity is passed straight back to the caller.
            return WriteContext.UpdateEntity<VisitAnalyticsDayHourGroup>(model);
        }

        /// <summary>
        /// 批量操作.
        /// </summary>
        public static bool Excel(IList<VisitAnalyticsDayHourGroup> list)
        {
            // This returns true for a null or empty list without touching the database, and also
            // returns true after a merge. A failing merge shows up only as an exception thrown by
            // BulkMerge.
            bool result = false;
            if (list != null && list.Count > 0)
            {
                WriteContext.BulkMerge(list, options =>
                {
                    // With output mapping turned off, no database values such as generated IDs are
                    // copied back into the list's entities.
                    options.AutoMapOutputDirection = false;
                    // Rows are sent in batches of 2000; for example, 4500 rows go in three batches
                    // of 2000, 2000 and 500.
                    options.BatchSize = 2000;
                    // Every batch runs on this class's WriteContext, not on a freshly created
                    // context.
                    options.ContextFactory = context => VisitAnalyticsDayHourGroupServices.WriteContext;
                    // Rows whose AnalyticsDay matches no stored row are inserted. Rows that do
                    // match are updated in place.
                    options.InsertIfNotExists = true;
                    options.ColumnPrimaryKeyExpression = c => new { c.AnalyticsDay };
                    // ID is left out of the written columns, so merged rows never overwrite the
                    // stored key.
                    options.ColumnInputExpression = m => new
                    {
                        m.AnalyticsDay,
                        m.PageViews,
                        m.IPViews,
                        m.ClientIdViews,
                        m.AddTime
                    };
                });
                result = true;
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 删除.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DeletebyId(long id)
        {
            // This deletes every row whose ID equals id and returns the result of DeleteEntity.
            return WriteContext.DeleteEntity<VisitAnalyticsDayHourGroup>(model => model.ID == id);
        }

        /// <summary>
        /// "删除（批量ID）
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        public static bool DeleteList(IList<long> idlist)
        {
            // Any row whose ID appears in idlist is removed in one delete call.
            return WriteContext.DeleteEntity<VisitAnalyticsDayHourGroup>(model => idlist.Contains(model.ID));
        }

        /// <summary>
        /// 根据ID获取一条记录
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static VisitAnalyticsDayHourGroup GetModelbyId(long Id)
        {
            // This asks GetAllList for one entry filtered on Id and ordered by ID. It returns the
            // first row, or null when the result is null or empty.
            IList<VisitAnalyticsDayHourGroup> list = GetAllList(1, model => model.ID == Id, model => model.ID, false);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
    }
}
