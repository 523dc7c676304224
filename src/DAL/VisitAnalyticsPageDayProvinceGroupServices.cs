/*
 * Maps the VisitAnalyticsPageDayProvinceGroup entity, a per-day, per-province-group count of IP
 * views, to a table and exposes static read and write helpers for it. ModelCreating sets the table
 * name, key, column rules and indexes. The write helpers all go through the shared WriteContext
 * from the base class. The bulk merge matches rows by day and province group, while single-row
 * update, delete and lookup go by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using Lanravia;
using Lanravia.MySystemData;
using Lanravia.Models;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Lanravia.DAL
{
    /// <summary>
    /// 用户IP分组访问记录
    /// </summary>
    public class VisitAnalyticsPageDayProvinceGroupServices : MySystemDataServiceBase<VisitAnalyticsPageDayProvinceGroup>
    {
        /// <summary>
        /// The table name is the entity's type name in lower case, so renaming the class also
        /// renames the mapped table.
        /// </summary>
        public static string TableName()
        {
            return typeof(VisitAnalyticsPageDayProvinceGroup).Name.ToLower();
        }
        public override void ModelCreating(DbModelBuilder builder)
        {
            // 表名
            builder.Entity<VisitAnalyticsPageDayProvinceGroup>().ToTable(TableName());
            // 定义键
            builder.Entity<VisitAnalyticsPageDayProvinceGroup>().HasKey(m => m.ID);

            MySystemDataServiceInit.IsUnicode(builder.Entity<VisitAnalyticsPageDayProvinceGroup>().Property(m => m.ID), MyDataHelperAbstract.IsUnicode).IsRequired();
            // ColumnType_DateTime, ColumnType_LimitText and the 0 passed in the next lines come
            // from the base class or are literals, and each is handed to HasDefaultValue with its
            // column.
            MySystemDataServiceInit.HasDefaultValue(MySystemDataServiceInit.IsUnicode(builder.Entity<VisitAnalyticsPageDayProvinceGroup>().Property(m => m.AnalyticsDay), MyDataHelperAbstract.IsUnicode).IsRequired(), ColumnType_DateTime);

            // ProvinceGroup is the only column here given a maximum length (50), and it is part of
            // the merge key used by Excel.
            MySystemDataServiceInit.HasDefaultValue(builder.Entity<VisitAnalyticsPageDayProvinceGroup>().Property(m => m.ProvinceGroup).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50), ColumnType_LimitText);
            MySystemDataServiceInit.HasDefaultValue(MySystemDataServiceInit.IsUnicode(builder.Entity<VisitAnalyticsPageDayProvinceGroup>().Property(m => m.IPViews), MyDataHelperAbstract.IsUnicode).IsRequired(),0);
            MySystemDataServiceInit.HasDefaultValue(MySystemDataServiceInit.IsUnicode(builder.Entity<VisitAnalyticsPageDayProvinceGroup>().Property(m => m.AddTime), MyDataHelperAbstract.IsUnicode).IsRequired(), ColumnType_DateTime);

            //索引
            builder.Entity<VisitAnalyticsPageDayProvinceGroup>().HasIndex(m => m.AnalyticsDay);
            builder.Entity<VisitAnalyticsPageDayProvinceGroup>().HasIndex(m => m.ProvinceGroup);
            // This composite index covers the same (AnalyticsDay, ProvinceGroup) pair that Excel
            // uses as its match key.
            builder.Entity<VisitAnalyticsPageDayProvinceGroup>().HasIndex(m => new { m.AnalyticsDay, m.ProvinceGroup });
        }

        #region 获取在数据库中的实体属性列表
        /// <summary>
        /// 获取在数据库中的实体属性列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, bool> GetDataColumn()
        {
            // Each entry maps a mapped property to a flag, where true marks the primary key; only
            // ID is added with true.
            Dictionary<string, bool> dic = new Dictionary<string, bool>();
            //主键
            PropertyHelper.AddProperty<VisitAnalyticsPageDayProvinceGroup>(dic, m => m.ID, true);

            PropertyHelper.AddProperty<VisitAnalyticsPageDayProvinceGroup>(dic, m => m.AnalyticsDay, false);
            PropertyHelper.AddProperty<VisitAnalyticsPageDayProvinceGroup>(dic, m => m.ProvinceGroup, false);
            PropertyHelper.AddProperty<VisitAnalyticsPageDayProvinceGroup>(dic, m => m.IPViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsPageDayProvinceGroup>(dic, m => m.AddTime, false);
            return dic;
        }
        #endregion
        #region 基本添加数据
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="model">Model数据实体</param>
        public static long Insert(VisitAnalyticsPageDayProvinceGroup model)
        {
            // The value returned is whatever ID the model holds once InsertEntity reports success;
            // a failed insert returns -1 instead.
            if (WriteContext.InsertEntity(model))
            {
                return model.ID;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="model">Model数据实体</param>
        public static bool Update(VisitAnalyticsPageDayProvinceGroup model)
        {
            return WriteContext.UpdateEntity(model);
        }
        public static bool Excel(IList<VisitAnalyticsPageDayProvinceGroup> list)
        {
            var res = false;
            if (list != null && list.Count > 0)
            {
                // Rows are matched on (AnalyticsDay, ProvinceGroup) rather than ID, so two list
                // items with the same day and group target the same row.
                WriteContext.BulkMerge(list, options =>
                {
                    options.AutoMapOutputDirection = false;
                    // Rows go to the database in batches of 2000, so a list of 4500 items is sent
                    // as 2000, 2000 and 500.
                    options.BatchSize = 2000;
                    // The factory hands back the same WriteContext, so the merge runs on that
                    // context rather than on a new one.
                    options.ContextFactory = context =>
                    {
                        return WriteContext;
                    };
                    options.ColumnPrimaryKeyExpression = c => new { c.AnalyticsDay, c.ProvinceGroup };
                    options.InsertIfNotExists = true;
                    // Only these four columns are written, and ID is not among them.
                    options.ColumnInputExpression = m => new
                    {
                        m.AnalyticsDay,
                        m.ProvinceGroup,
                        m.IPViews,
                        m.AddTime,
                    };
                });
                res = true;
            }
            else
            {
                // A null or empty list skips the merge and still returns true, just like a
                // completed merge.
                res = true;
            }
            return res;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">编号</param>
        public static bool DeletebyId(long id)
        {
            return WriteContext.DeleteEntity<VisitAnalyticsPageDayProvinceGroup>(model => model.ID == id);
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="idlist">编号</param>
        public static bool DeleteList(IList<long> idlist)
        {
            // The whole idlist is used in the delete filter, so an empty list matches no rows.
            return WriteContext.DeleteEntity<VisitAnalyticsPageDayProvinceGroup>(model => idlist.Contains(model.ID));
        }
        #endregion


        public static VisitAnalyticsPageDayProvinceGroup GetModelbyId(long Id)
        {
            var list = GetAllList(1, m => m.ID == Id, m => m.ID, false);
            // The result is the first row of the list, or null when the list is null or empty.
            return list != null && list.Count > 0 ? list[0] : null;
        }
    }
}
