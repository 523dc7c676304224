/*
 * Maps the daily page-view summary entity to its table and provides static insert, update, delete
 * and lookup helpers over it. Each row holds the day's PV, IP and client-ID counts beside the
 * matching yesterday same-period counts. Writes go through the shared WriteContext, and single-row
 * reads go through the inherited GetAllList. ID is the key for every operation here, while
 * AnalyticsDay is only indexed.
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
    /// 每天PV统计 Db处理类
    /// </summary>
    public class VisitAnalyticsPageDayServices : MySystemDataServiceBase<VisitAnalyticsPageDay>
    {
        /// <summary>
        /// 表名称
        /// </summary>
        /// <returns></returns>
        public static string TableName()
        {
            // Yields "visitanalyticspageday", the lowercased type name that ToTable below uses.
            return typeof(VisitAnalyticsPageDay).Name.ToLower();
        }
        /// <summary>
        /// 应用Model程序集自定义配置
        /// </summary>
        /// <param name="builder"></param>
        public override void ModelCreating(DbModelBuilder builder)
        {
            builder.Entity<VisitAnalyticsPageDay>().ToTable(TableName()); //数据库表名
            // ID is the only key, and the later index on AnalyticsDay is not unique, so several
            // rows may share a day.
            builder.Entity<VisitAnalyticsPageDay>().HasKey(m => m.ID); //数据库主键

            builder.Entity<VisitAnalyticsPageDay>().Property(m => m.ID).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired();//主ID

            builder.Entity<VisitAnalyticsPageDay>().Property(m => m.AnalyticsDay).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime); //统计时间
            builder.Entity<VisitAnalyticsPageDay>().Property(m => m.PageViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0); //统计PV
            builder.Entity<VisitAnalyticsPageDay>().Property(m => m.IPViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0); //统计IP数
            builder.Entity<VisitAnalyticsPageDay>().Property(m => m.ClientIdViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0); //统计客户ID数

            // The three yesterday columns are required with default 0, the same as today's counts
            // above.
            builder.Entity<VisitAnalyticsPageDay>().Property(m => m.YesterdayPageViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0); //统计昨日同期PV
            builder.Entity<VisitAnalyticsPageDay>().Property(m => m.YesterdayIPViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0); //统计昨日同期IP数
            builder.Entity<VisitAnalyticsPageDay>().Property(m => m.YesterdayClientIdViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0); //统计昨日同期客户ID数

            builder.Entity<VisitAnalyticsPageDay>().Property(m => m.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);//录入日期


            //自定义索引
            builder.Entity<VisitAnalyticsPageDay>().HasIndex(m => m.AnalyticsDay);

        }
        /// <summary>
        /// 后台数据显示列集合
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, bool> GetDataColumn()
        {
            Dictionary<string, bool> dic = new Dictionary<string, bool>();
            // Only ID is flagged true; the yesterday columns come after today's counts and before
            // AddTime.
            dic.AddProperty<VisitAnalyticsPageDay>(m => m.ID, true); //s_id不显示
            dic.AddProperty<VisitAnalyticsPageDay>(m => m.AnalyticsDay, false);//统计时间
            dic.AddProperty<VisitAnalyticsPageDay>(m => m.PageViews, false); //统计PV
            dic.AddProperty<VisitAnalyticsPageDay>(m => m.IPViews, false); //统计IP数
            dic.AddProperty<VisitAnalyticsPageDay>(m => m.ClientIdViews, false); //统计客户ID数
            dic.AddProperty<VisitAnalyticsPageDay>(m => m.YesterdayPageViews, false); //统计昨日同期PV
            dic.AddProperty<VisitAnalyticsPageDay>(m => m.YesterdayIPViews, false); //统计昨日同期IP数
            dic.AddProperty<VisitAnalyticsPageDay>(m => m.YesterdayClientIdViews, false); //统计昨日同期客户ID数
            dic.AddProperty<VisitAnalyticsPageDay>(m => m.AddTime, false);//录入日期
            return dic;
        }
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="model"></param>
        /// <returns>主键ID</returns>
        public static long Insert(VisitAnalyticsPageDay model)
        {
            // Returns the entity's ID after a successful insert and -1 when InsertEntity reports
            // failure.
            if (WriteContext.InsertEntity<VisitAnalyticsPageDay>(model))
                return model.ID;
            else
                return -1;
        }
        /// <summary>
        /// EF支持并发更新
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(VisitAnalyticsPageDay model)
        {
            // Returns UpdateEntity's result unchanged.
            return WriteContext.UpdateEntity<VisitAnalyticsPageDay>(model);
        }
        /// <summary>
        /// 根据ID删除对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DeletebyId(long id)
        {
            return WriteContext.DeleteEntity<VisitAnalyticsPageDay>(model => model.ID == id);
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        public static bool DeleteList(IList<long> idlist)
        {
            // An empty idlist matches no row.
            return WriteContext.DeleteEntity<VisitAnalyticsPageDay>(model => idlist.Contains(model.ID));
        }
        /// <summary>
        /// 根据ID查询对象
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static VisitAnalyticsPageDay GetModelbyId(long Id)
        {
            // Returns the first entry GetAllList yields for this ID, or null when that list is
            // null or empty.
            var list = GetAllList(1, model => model.ID == Id, model => model.ID, false);
            if (list != null && list.Count > 0)
                return list[0];
            else
                return null;
        }

    }
}
