/*
 * Maps the hourly page-view summary entity to its table and provides static helpers to write,
 * delete and read its rows. ModelCreating sets the table name, the ID key, the required columns
 * and an index on AnalyticsDay. The other methods go through the shared WriteContext or the
 * inherited GetAllList. Excel upserts a whole list in one bulk merge that matches rows by
 * AnalyticsDay, not ID. On that path AnalyticsDay acts as the business key, while ID stays the key
 * for update, delete and lookup.
 */
using Lanravia.Models;
using Lanravia.MySystemData;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Lanravia.DAL
{
    /// <summary>
    /// 每天PV小时汇统计 Db处理类
    /// </summary>
    public class VisitAnalyticsPageDayHourGroupServices : MySystemDataServiceBase<VisitAnalyticsPageDayHourGroup>
    {
        /// <summary>
        /// 表名称
        /// </summary>
        /// <returns></returns>
        public static string TableName()
        {
            // Lowercases the type name, giving "visitanalyticspagedayhourgroup", so renaming the
            // class also renames the mapped table.
            return typeof(VisitAnalyticsPageDayHourGroup).Name.ToLower();
        }
        /// <summary>
        /// 应用Model程序集自定义配置
        /// </summary>
        /// <param name="builder"></param>
        public override void ModelCreating(DbModelBuilder builder)
        {
            builder.Entity<VisitAnalyticsPageDayHourGroup>().ToTable(TableName()); //数据库表名
            builder.Entity<VisitAnalyticsPageDayHourGroup>().HasKey(m => m.ID); //数据库主键

            builder.Entity<VisitAnalyticsPageDayHourGroup>().Property(m => m.ID).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired();//主ID

            builder.Entity<VisitAnalyticsPageDayHourGroup>().Property(m => m.AnalyticsDay).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime); //统计时间
            builder.Entity<VisitAnalyticsPageDayHourGroup>().Property(m => m.PageViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0); //统计PV
            builder.Entity<VisitAnalyticsPageDayHourGroup>().Property(m => m.IPViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0); //统计IP数
            builder.Entity<VisitAnalyticsPageDayHourGroup>().Property(m => m.ClientIdViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0); //统计客户ID数
            builder.Entity<VisitAnalyticsPageDayHourGroup>().Property(m => m.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);//录入日期

            //自定义索引
            builder.Entity<VisitAnalyticsPageDayHourGroup>().HasIndex(m => m.AnalyticsDay);
        }
        /// <summary>
        /// 后台数据显示列集合
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, bool> GetDataColumn()
        {
            Dictionary<string, bool> dic = new Dictionary<string, bool>();
            // ID is the only column added with true; every other column passes false.
            dic.AddProperty<VisitAnalyticsPageDayHourGroup>(m => m.ID, true); //s_id不显示
            dic.AddProperty<VisitAnalyticsPageDayHourGroup>(m => m.AnalyticsDay, false);//统计时间
            dic.AddProperty<VisitAnalyticsPageDayHourGroup>(m => m.PageViews, false); //统计PV
            dic.AddProperty<VisitAnalyticsPageDayHourGroup>(m => m.IPViews, false); //统计IP数
            dic.AddProperty<VisitAnalyticsPageDayHourGroup>(m => m.ClientIdViews, false); //统计客户ID数
            dic.AddProperty<VisitAnalyticsPageDayHourGroup>(m => m.AddTime, false);//录入日期
            return dic;
        }
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="model"></param>
        /// <returns>主键ID</returns>
        public static long Insert(VisitAnalyticsPageDayHourGroup model)
        {
            // Returns the ID held by the entity after a successful insert, and -1 when
            // InsertEntity reports failure, so callers should test for -1.
            if (WriteContext.InsertEntity<VisitAnalyticsPageDayHourGroup>(model))
                return model.ID;
            else
                return -1;
        }
        /// <summary>
        /// EF支持并发更新
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(VisitAnalyticsPageDayHourGroup model)
        {
            return WriteContext.UpdateEntity<VisitAnalyticsPageDayHourGroup>(model);
        }
        /// <summary>
        /// 批量合并更新 核心字段为AnalyticsDay
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool Excel(IList<VisitAnalyticsPageDayHourGroup> list)
        {
            bool result = false;

            // A null or empty list skips the merge and still returns true, so true does not mean
            // any row was written.
            if (list != null && list.Count > 0)
            {
                WriteContext.BulkMerge(list, options =>
                {
                    // Output values such as ID are not read back into the list's entities after
                    // the merge.
                    options.AutoMapOutputDirection = false;
                    // Rows are sent in batches of 2000, so a list of 5000 goes as 2000, 2000 and
                    // 1000.
                    options.BatchSize = 2000;
                    // The bulk operation runs on the same WriteContext rather than a new context.
                    options.ContextFactory = context => WriteContext;
                    options.InsertIfNotExists = true;
                    // Rows are matched on AnalyticsDay: an incoming row whose AnalyticsDay already
                    // exists updates that row, and the others are inserted. The index on
                    // AnalyticsDay is not unique, so the table itself does not enforce one row per
                    // value.
                    options.ColumnPrimaryKeyExpression = (c => new
                    {
                        c.AnalyticsDay
                    });
                    // Only these five columns are written; ID is left out of the merged values.
                    options.ColumnInputExpression = (m=>new
                    {
                        m.AnalyticsDay,m.PageViews,m.IPViews,m.ClientIdViews,m.AddTime
                    });
                });

                // Reached only when BulkMerge returns; an exception it throws propagates instead
                // of producing false.
                result = true;
            }
            else
                result = true;

            return result;
        }

        /// <summary>
        /// 根据ID删除对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DeletebyId(long id)
        {
            return WriteContext.DeleteEntity<VisitAnalyticsPageDayHourGroup>(model => model.ID == id);
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        public static bool DeleteList(IList<long> idlist)
        {
            // An empty idlist matches no row.
            return WriteContext.DeleteEntity<VisitAnalyticsPageDayHourGroup>(model => idlist.Contains(model.ID));
        }
        /// <summary>
        /// 根据ID查询对象
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static VisitAnalyticsPageDayHourGroup GetModelbyId(long Id)
        {
            // Returns the first entry GetAllList yields for this ID filter, or null when that list
            // is null or empty.
            var list = GetAllList(1, model => model.ID == Id, model => model.ID, false);
            if (list != null && list.Count > 0)
                return list[0];
            else
                return null;
        }

    }
}
