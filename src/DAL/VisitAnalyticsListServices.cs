/*
 * Maps the VisitAnalyticsList entity to a database table and offers static insert, update, delete
 * and lookup helpers over it. ModelCreating configures a DbModelBuilder with the table name from
 * TableName, the ID key, per-column required and length rules, and ten single-column indexes. The
 * insert, update and delete helpers call WriteContext, while GetModelbyId reads through
 * GetAllList. DeleteOverTimeList skips the entity API and runs raw SQL, but it takes its table
 * name from the same TableName call, so the purge targets the mapped table. GetDataColumn
 * separately builds a map from property to flag for callers.
 */
using Lanravia;
using Lanravia.DAL;
using Lanravia.Models;
using Lanravia.MySystemData;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq;
using System.Linq.Expressions;

namespace Lanravia.DAL
{
    #region public class VisitAnalyticsListServices : MySystemDataServiceBase<VisitAnalyticsList>
    /// <summary>
    /// 类VisitAnalyticsListsService 的摘要说明
    /// </summary>
    public class VisitAnalyticsListServices : MySystemDataServiceBase<VisitAnalyticsList>
    {
        #region public static string TableName()
        /// <summary>
        /// Derives the table name by lower-casing the entity type name, which gives
        /// "visitanalyticslist". ModelCreating and DeleteOverTimeList both use it, so renaming the
        /// class renames both the mapped table and the purge target.
        /// </summary>
        public static string TableName()
        {
            return typeof(VisitAnalyticsList).Name.ToLower();
        }
        #endregion

        #region public override void ModelCreating(DbModelBuilder builder)
        /// <summary>
        /// 用来定义模型的覆盖率
        /// </summary>
        /// <param name="builder"></param>
        public override void ModelCreating(DbModelBuilder builder)
        {
            #region 构造属性
            // Binds the entity to the lower-cased name from TableName, the same table that the raw
            // delete in DeleteOverTimeList names in its SQL text.
            builder.Entity<VisitAnalyticsList>().ToTable(TableName());

            // ID is the primary key: Insert returns it, and DeletebyId, DeleteList and
            // GetModelbyId all filter on it.
            builder.Entity<VisitAnalyticsList>().HasKey(m => m.ID);
            builder.Entity<VisitAnalyticsList>().Property(m => m.ID).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired();
            // Each required text property below has a length cap: ClientId 100, ClientIP 128,
            // PageUrl 200, and 50 for the others. Each property after ID also passes either a
            // ColumnType_ constant from the base class or 0 to HasDefaultValue. The Unicode
            // setting comes from MyDataHelperAbstract.
            builder.Entity<VisitAnalyticsList>().Property(m => m.ClientId).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(100).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.ClientIP).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(128).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.HttpCode).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsList>().Property(m => m.ISP).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.CountryGroup).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.Country).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.ProvinceGroup).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.Province).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.City).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.OperatingSystem).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.OperatingSystemVersion).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.Browser).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.BrowserVersion).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.PageUrl).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LimitText);
            // Url, RefererUrl and UserAgent get no HasMaxLength and use ColumnType_LongText
            // instead of ColumnType_LimitText, and none of the three is indexed below.
            builder.Entity<VisitAnalyticsList>().Property(m => m.Url).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LongText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.RefererUrl).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LongText);
            builder.Entity<VisitAnalyticsList>().Property(m => m.RenderDuration).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsList>().Property(m => m.UserAgent).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_LongText);
            // AddTime takes ColumnType_DateTime. It is the column that DeleteOverTimeList compares
            // against, and it is indexed below.
            builder.Entity<VisitAnalyticsList>().Property(m => m.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(MySystemDataServiceBase<VisitAnalyticsList>.ColumnType_DateTime);

            // Ten single-column indexes follow, with no IsUnique call, so repeated IPs, codes,
            // pages and regions are allowed. AddTime's index covers the range condition used by
            // DeleteOverTimeList.
            builder.Entity<VisitAnalyticsList>().HasIndex(m => m.ClientIP);
            builder.Entity<VisitAnalyticsList>().HasIndex(m => m.HttpCode);
            builder.Entity<VisitAnalyticsList>().HasIndex(m => m.PageUrl);
            builder.Entity<VisitAnalyticsList>().HasIndex(m => m.ClientId);
            builder.Entity<VisitAnalyticsList>().HasIndex(m => m.CountryGroup);
            builder.Entity<VisitAnalyticsList>().HasIndex(m => m.ProvinceGroup);
            builder.Entity<VisitAnalyticsList>().HasIndex(m => m.Country);
            builder.Entity<VisitAnalyticsList>().HasIndex(m => m.Province);
            builder.Entity<VisitAnalyticsList>().HasIndex(m => m.City);
            builder.Entity<VisitAnalyticsList>().HasIndex(m => m.AddTime);
            #endregion
        }
        #endregion        

        #region public static Dictionary<string, bool> GetDataColumn()
        /// <summary>
        /// Builds a dictionary through PropertyHelper.AddProperty, with one call per property in
        /// the same order as the mapping. Only ID is passed true, and every other property is
        /// passed false.
        /// </summary>
        public static Dictionary<string, bool> GetDataColumn()
        {
            Dictionary<string, bool> pros = new Dictionary<string, bool>();
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.ID, true);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.ClientId, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.ClientIP, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.HttpCode, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.ISP, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.CountryGroup, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.Country, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.ProvinceGroup, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.Province, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.City, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.OperatingSystem, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.OperatingSystemVersion, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.Browser, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.BrowserVersion, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.PageUrl, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.Url, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.RefererUrl, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.RenderDuration, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.UserAgent, false);
            PropertyHelper.AddProperty<VisitAnalyticsList>(pros, m => m.AddTime, false);
            return pros;
        }
        #endregion

        #region 对象实体绑定数据库表接口
        /// <summary>
        /// 插入记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static long Insert(VisitAnalyticsList model)
        {
            // On success this returns the model's ID as it reads after InsertEntity. When
            // InsertEntity reports failure it returns -1, so callers must test for -1 and not for
            // zero.
            if (WriteContext.InsertEntity<VisitAnalyticsList>(model))
                return model.ID;
            return -1;
        }
        /// <summary>
        ///更新记录，以ID更新为条件
        /// </summary>
        /// <param name="model"></param> 
        /// <returns></returns>
        public static bool Update(VisitAnalyticsList model)
        {
            // Returns UpdateEntity's bool unchanged and adds no check of its own.
            return WriteContext.UpdateEntity<VisitAnalyticsList>(model);
        }
        /// <summary>
        /// 根据id来删除列表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DeletebyId(long id)
        {
            // Deletes by an ID predicate without loading the entity first. The result is whatever
            // DeleteEntity reports.
            return WriteContext.DeleteEntity<VisitAnalyticsList>(model => model.ID == id);
        }
        /// <summary>
        /// 根据id List列表来删除列表
        /// </summary>
        /// <param name="idlist">id的集合</param>
        /// <returns></returns>
        public static bool DeleteList(IList<long> idlist)
        {
            // The id list is captured in the predicate and tested with Contains against each row's
            // ID, so an empty list matches no rows.
            return WriteContext.DeleteEntity<VisitAnalyticsList>(model => idlist.Contains(model.ID));
        }
        /// <summary>
        /// 根据当前日期开始删除之前的数据集到数据库中
        /// </summary>
        /// <param name="currentDay"></param>
        public static long DeleteOverTimeList(DateTime currentDay)
        {
            // Builds raw SQL that removes rows with ID above zero and AddTime strictly before
            // currentDay. For example, a row stamped one second before currentDay is removed,
            // while a row stamped exactly at currentDay is kept.
            var deleteSql = $"delete from {TableName()} where id>0 and AddTime < {WriteContext.GetPlaceholder("AddTime")}";
            // The parameter name comes from the same GetPlaceholder("AddTime") call as the
            // placeholder in the SQL text, so the two stay identical. ExecuteSqlCommand's result
            // is returned as the method's long value.
            return WriteContext.ExecuteSqlCommand(deleteSql, new MyDataParameter(WriteContext.GetPlaceholder("AddTime"), currentDay));
        }
        /// <summary>
        /// 通过指定的Id返回实体对象
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static VisitAnalyticsList GetModelbyId(long Id)
        {
            // Calls GetAllList with 1, a filter on the given ID and ordering by ID, then takes the
            // first element.
            var models = GetAllList(1, model => model.ID == Id, model => model.ID);
            // A null or empty result means no row has that ID, and in that case the method returns
            // null.
            if (models != null && models.Count > 0)
                return models[0];
            return null;
        }
        #endregion

    }
    #endregion

}
