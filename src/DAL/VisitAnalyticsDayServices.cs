/*
 * Maps the visit statistics entity VisitAnalyticsDay to a table named after its type. Besides the
 * current PageViews, IPViews and ClientIdViews counters, it stores matching Yesterday counters in
 * the same row. Static insert, update, delete and lookup methods write through the shared
 * WriteContext from MySystemDataServiceBase and read through the base GetAllList. Unlike the
 * hour-group service, it has no bulk merge, so rows are written one at a time.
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
    /// 按天访问数据统计服务类.
    /// </summary>
    public class VisitAnalyticsDayServices : MySystemDataServiceBase<VisitAnalyticsDay>
    {
        /// <summary>
        /// 获取数据库表名称.
        /// </summary>
        public static string TableName()
        {
            // The table name is the lower-cased type name, "visitanalyticsday"; renaming the
            // entity class changes the table it maps to.
            return typeof(VisitAnalyticsDay).Name.ToLower();
        }

        /// <summary>
        /// 创建数据库表和表列.
        /// </summary>
        /// <param name="builder">数据模域构架器.</param>
        public override void ModelCreating(DbModelBuilder builder)
        {
            //表名
            builder.Entity<VisitAnalyticsDay>().ToTable(TableName());
            //定义主键
            builder.Entity<VisitAnalyticsDay>().HasKey(m => m.ID);

            //定义表列
            builder.Entity<VisitAnalyticsDay>().Property(u => u.ID)
                .IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired(); //自增ID

            // AnalyticsDay is required and defaults to the base class's ColumnType_DateTime, the
            // same default used for AddTime.
            builder.Entity<VisitAnalyticsDay>().Property(u => u.AnalyticsDay).IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired().HasDefaultValue(ColumnType_DateTime);

            // The current-day counters are required and default to 0.
            builder.Entity<VisitAnalyticsDay>().Property(u => u.PageViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired()
                .HasDefaultValue(0);

            builder.Entity<VisitAnalyticsDay>().Property(u => u.IPViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired()
                .HasDefaultValue(0);

            builder.Entity<VisitAnalyticsDay>().Property(u => u.ClientIdViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired()
                .HasDefaultValue(0);

            // The Yesterday counters are separate required columns, also defaulting to 0, so a row
            // carries both figures side by side.
            builder.Entity<VisitAnalyticsDay>().Property(u => u.YesterdayPageViews).IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired().HasDefaultValue(0);

            builder.Entity<VisitAnalyticsDay>().Property(u => u.YesterdayIPViews).IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired().HasDefaultValue(0);

            builder.Entity<VisitAnalyticsDay>().Property(u => u.YesterdayClientIdViews)
                .IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);

            builder.Entity<VisitAnalyticsDay>().Property(u => u.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode)
                .IsRequired().HasDefaultValue(ColumnType_DateTime);

            // AnalyticsDay is indexed, while ID remains the primary key used by update, delete and
            // lookup.
            builder.Entity<VisitAnalyticsDay>().HasIndex(m => m.AnalyticsDay);
        }

        /// <summary>
        /// 获取数据列.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, bool> GetDataColumn()
        {
            // Entries follow column order, and ID is the only one passed with true; the Yesterday
            // columns are listed like any other data column.
            Dictionary<string, bool> dictcolumn = new Dictionary<string, bool>();

            PropertyHelper.AddProperty<VisitAnalyticsDay>(dictcolumn, m => m.ID, true);
            PropertyHelper.AddProperty<VisitAnalyticsDay>(dictcolumn, m => m.AnalyticsDay, false);
            PropertyHelper.AddProperty<VisitAnalyticsDay>(dictcolumn, m => m.PageViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsDay>(dictcolumn, m => m.IPViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsDay>(dictcolumn, m => m.ClientIdViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsDay>(dictcolumn, m => m.YesterdayPageViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsDay>(dictcolumn, m => m.YesterdayIPViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsDay>(dictcolumn, m => m.YesterdayClientIdViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsDay>(dictcolumn, m => m.AddTime, false);

            return dictcolumn;
        }

        /// <summary>
        /// 添加.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static long Insert(VisitAnalyticsDay model)
        {
            // This returns the model's ID after a successful InsertEntity and -1 when the insert
            // reports failure.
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
        public static bool Update(VisitAnalyticsDay model)
        {
            // The model is handed to UpdateEntity unchanged, and its boolean result is returned.
            return WriteContext.UpdateEntity<VisitAnalyticsDay>(model);
        }

        /// <summary>
        /// 删除.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DeletebyId(long id)
        {
            // Rows matching the given ID are deleted, and the result of DeleteEntity is returned.
            return WriteContext.DeleteEntity<VisitAnalyticsDay>(model => model.ID == id);
        }

        /// <summary>
        /// "删除（批量ID）
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        public static bool DeleteList(IList<long> idlist)
        {
            // All rows whose ID is contained in idlist are removed in a single DeleteEntity call.
            return WriteContext.DeleteEntity<VisitAnalyticsDay>(model => idlist.Contains(model.ID));
        }

        /// <summary>
        /// 根据ID获取一条记录
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static VisitAnalyticsDay GetModelbyId(long Id)
        {
            // This requests one entry matching Id, ordered by ID, and returns it or null when
            // nothing comes back.
            IList<VisitAnalyticsDay> list = GetAllList(1, model => model.ID == Id, model => model.ID, false);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
    }
}
