/*
 * Stores and updates daily IP view counts per province group in one lowercase-named table, through
 * static helpers built on the inherited WriteContext. ModelCreating maps the entity's columns and
 * indexes. Insert, Update and the deletes each act on the primary key ID. Excel instead
 * bulk-merges rows keyed on the day and province-group pair, so re-running it for a day updates
 * those rows rather than adding new ones.
 */
using Lanravia.Models;
using Lanravia.MySystemData;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Web;

namespace Lanravia.DAL
{
   public class VisitAnalyticsApiDayProvinceGroupServices : MySystemDataServiceBase<VisitAnalyticsApiDayProvinceGroup>
    {

        /// <summary>
        /// 获取表名
        /// </summary>
        /// <returns></returns>
        public static string TableName()
        {
            // The table name is the entity type name lowercased, giving
            // "visitanalyticsapidayprovincegroup".
            return typeof(VisitAnalyticsApiDayProvinceGroup).Name.ToLower();
        }

        #region 实现CodeFirst 实体数据模型

        /// <summary>
        /// ID is the key. ProvinceGroup is limited to 50 characters and defaults to an empty
        /// string, IPViews defaults to 0, and both date columns use the DateTime column type.
        /// </summary>
        public override void ModelCreating(DbModelBuilder builder)
        {
            builder.Entity<VisitAnalyticsApiDayProvinceGroup>().ToTable(TableName());

            builder.Entity<VisitAnalyticsApiDayProvinceGroup>().HasKey(m => m.ID);

            builder.Entity<VisitAnalyticsApiDayProvinceGroup>().Property(m => m.ID).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired();


            builder.Entity<VisitAnalyticsApiDayProvinceGroup>().Property(m => m.AnalyticsDay).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(DateTime.Now).HasColumnType(ColumnType_DateTime);


            builder.Entity<VisitAnalyticsApiDayProvinceGroup>().Property(m => m.ProvinceGroup).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(string.Empty).HasColumnType(ColumnType_LimitText);


            builder.Entity<VisitAnalyticsApiDayProvinceGroup>().Property(m => m.IPViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);


            builder.Entity<VisitAnalyticsApiDayProvinceGroup>().Property(m => m.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(DateTime.Now).HasColumnType(ColumnType_DateTime);
            // The composite index below covers the same AnalyticsDay and ProvinceGroup pair that
            // Excel uses as its merge key.
            builder.Entity<VisitAnalyticsApiDayProvinceGroup>().HasIndex(m => m.AnalyticsDay);
            builder.Entity<VisitAnalyticsApiDayProvinceGroup>().HasIndex(m => m.ProvinceGroup);
            builder.Entity<VisitAnalyticsApiDayProvinceGroup>().HasIndex(m => new { m.AnalyticsDay, m.ProvinceGroup });
        }

        #endregion 实现CodeFirst 实体数据模型

        #region 获取属性列表


        public static Dictionary<string, bool> GetDataColumn()
        {
            var dic = new Dictionary<string, bool>();
            // ID is the only property added with true; the rest take AddProperty's default flag.
            dic.AddProperty<VisitAnalyticsApiDayProvinceGroup>(m => m.ID, true);
            dic.AddProperty<VisitAnalyticsApiDayProvinceGroup>(m => m.AnalyticsDay);
            dic.AddProperty<VisitAnalyticsApiDayProvinceGroup>(m => m.ProvinceGroup);
            dic.AddProperty<VisitAnalyticsApiDayProvinceGroup>(m => m.IPViews);
            dic.AddProperty<VisitAnalyticsApiDayProvinceGroup>(m => m.AddTime);
            return dic;
        }


        #endregion 获取属性列表


        #region 数据插入

        /// <summary>
        /// 数据插入
        /// 返回插入的主键编号 【 返回小于0 插入失败 , 大于0 插入成功】
        /// </summary>
        /// <param name="model">对象</param>
        public static long Insert(VisitAnalyticsApiDayProvinceGroup model)
        {
            // On success the value returned is model.ID as it stands after InsertEntity; any false
            // result becomes -1.
            bool result = WriteContext.InsertEntity<VisitAnalyticsApiDayProvinceGroup>(model);
            //主键编号赋值
            if (result) { return model.ID; }
            return -1;
        }


        #endregion 数据插入


        #region 数据修改


        /// <summary>
        /// 按照主键全局更新
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(VisitAnalyticsApiDayProvinceGroup model)
        {
            return WriteContext.UpdateEntity<VisitAnalyticsApiDayProvinceGroup>(model);
        }


        #endregion 数据修改

        #region 分析数据
        /// <summary>
        /// 分组
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool Excel(IList<VisitAnalyticsApiDayProvinceGroup> list)
        {
            var result = false;
            // A null or empty list returns true without touching the database. Both branches set
            // true, so this method never returns false; errors from BulkMerge propagate as
            // exceptions.
            if (list != null && list.Count > 0)
            {
               
                WriteContext.BulkMerge(list, options =>
                {
                    // Generated values are not read back into the list, so the items' ID values
                    // are not refreshed by the merge.
                    options.AutoMapOutputDirection = false;
                    // Rows are sent in chunks of 2000; for example, 4500 rows go in three batches
                    // of 2000, 2000 and 500.
                    options.BatchSize = 2000;
                    options.ContextFactory = context => WriteContext;
                    options.InsertIfNotExists = true;
                    // Rows are matched on day plus province group rather than ID, so one row per
                    // pair is kept. Rows with no match are inserted.
                    options.ColumnPrimaryKeyExpression = c => new { c.AnalyticsDay, c.ProvinceGroup };

                    // Only these columns are written; ID is left to the database.
                    options.ColumnInputExpression = m => new { m.AnalyticsDay, m.ProvinceGroup, m.IPViews, m.AddTime };
                });
                result = true;
            }
            else
            {
                result = true;
            }


            return result;
        }
        #endregion


        #region Delete数据删除

        /// <summary>
        /// 按照ID删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DeletebyId(long id)
        {

            return WriteContext.DeleteEntity<VisitAnalyticsApiDayProvinceGroup>(model => model.ID == id);
        }



        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        public static bool DeleteList(IList<long> idlist)
        {

            // An empty idlist matches no row, so nothing is deleted.
            return WriteContext.DeleteEntity<VisitAnalyticsApiDayProvinceGroup>(model => idlist.Contains(model.ID));
        }



        #endregion Delete数据删除


        #region 数据查询

        public static VisitAnalyticsApiDayProvinceGroup GetModelbyId(long Id)
        {
            // Returns the first item GetAllList yields for this ID, or null when the result is
            // null or empty.
            var list = GetAllList(1, model => model.ID == Id, model => model.ID, false);
            if (list != null && list.Count > 0) { return list[0]; }
            return null;
        }

        #endregion 数据查询
    }
}
