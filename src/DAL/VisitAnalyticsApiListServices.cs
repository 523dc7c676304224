/*
 * Stores and manages rows for VisitAnalyticsApiList records: each row describes one visit, with
 * client, location, browser, URL, HTTP code and timing fields. ModelCreating gives the table
 * mapping, column rules and indexes to the model builder, and TableName supplies the table name
 * both there and in the raw SQL delete, so the two always match. The static methods wrap
 * WriteContext and the inherited GetAllList for insert, update, delete and lookup by ID.
 * GetDataColumn builds a separate map of property entries for a custom list.
 */
using Lanravia.Models;
using Lanravia.MySystemData;
using System;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;
using System.Linq.Expressions;
namespace Lanravia.DAL
{
    /// <summary>
    /// Members such as IsUnicode, the ColumnType_* defaults, WriteContext and GetAllList come from
    /// MySystemDataServiceBase and are used here without being defined.
    /// </summary>
    public class VisitAnalyticsApiListServices : MySystemDataServiceBase<VisitAnalyticsApiList>
    {
        /// <summary>
        /// 数据库表名称
        /// </summary>
        public static string TableName()
        {
            // The name is the entity type's name in lower case, so renaming the class also renames
            // the table that both the mapping and DeleteOverTimeList use.
            return typeof(VisitAnalyticsApiList).Name.ToLower();
        }
        /// <summary>
        /// 表结构
        /// </summary>
        /// <param name="builder"></param>
        public override void ModelCreating(System.Data.Entity.DbModelBuilder builder)
        {
            #region 表名
            builder.Entity<VisitAnalyticsApiList>().ToTable(TableName());
            // ID is the only key, and the ID-based delete, update and lookup methods below depend
            // on it.
            builder.Entity<VisitAnalyticsApiList>().HasKey(m => m.ID);
            #endregion
            #region 表字段
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.ID).IsUnicode(IsUnicode).IsRequired();
            // Each string column is required and has a length cap: 100 for ClientId, 128 for
            // ClientIP, 200 for PageUrl and 50 for the other short text fields.
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.ClientId).IsUnicode(IsUnicode).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.ClientIP).IsUnicode(IsUnicode).IsRequired().HasMaxLength(128).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.HttpCode).IsUnicode(IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.ISP).IsUnicode(IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.CountryGroup).IsUnicode(IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.Country).IsUnicode(IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.ProvinceGroup).IsUnicode(IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.Province).IsUnicode(IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.City).IsUnicode(IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.OperatingSystem).IsUnicode(IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.OperatingSystemVersion).IsUnicode(IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.Browser).IsUnicode(IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.BrowserVersion).IsUnicode(IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.PageUrl).IsUnicode(IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue(ColumnType_LimitText);
            // Url, RefererUrl and UserAgent get no HasMaxLength and take the ColumnType_LongText
            // default instead of ColumnType_LimitText.
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.Url).IsUnicode(IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.RefererUrl).IsUnicode(IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.RenderDuration).IsUnicode(IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.UserAgent).IsUnicode(IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            // AddTime is the column that DeleteOverTimeList compares against, and it is also
            // indexed below.
            builder.Entity<VisitAnalyticsApiList>().Property(m => m.AddTime).IsUnicode(IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            #endregion
            #region 表索引
            // Each HasIndex call makes a separate single-column index, ten in all, over the
            // columns that are likely to be filtered on.
            builder.Entity<VisitAnalyticsApiList>().HasIndex(m => m.ClientIP);
            builder.Entity<VisitAnalyticsApiList>().HasIndex(m => m.HttpCode);
            builder.Entity<VisitAnalyticsApiList>().HasIndex(m => m.PageUrl);
            builder.Entity<VisitAnalyticsApiList>().HasIndex(m => m.ClientId);
            builder.Entity<VisitAnalyticsApiList>().HasIndex(m => m.CountryGroup);
            builder.Entity<VisitAnalyticsApiList>().HasIndex(m => m.ProvinceGroup);
            builder.Entity<VisitAnalyticsApiList>().HasIndex(m => m.Country);
            builder.Entity<VisitAnalyticsApiList>().HasIndex(m => m.Province);
            builder.Entity<VisitAnalyticsApiList>().HasIndex(m => m.City);
            builder.Entity<VisitAnalyticsApiList>().HasIndex(m => m.AddTime);
            #endregion
        }
        /// <summary>
        /// 获取自定义列表数据
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, bool> GetDataColumn()
        {
            // The map gets twenty entries, one per mapped property, added in the same order as the
            // column setup in ModelCreating.
            Dictionary<string, bool> dic = new Dictionary<string, bool>();
            // ID is the only property passed with true; every other property is passed with false.
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.ID, true);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.ClientId, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.ClientIP, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.HttpCode, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.ISP, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.CountryGroup, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.Country, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.ProvinceGroup, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.Province, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.City, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.OperatingSystem, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.OperatingSystemVersion, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.Browser, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.BrowserVersion, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.PageUrl, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.Url, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.RefererUrl, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.RenderDuration, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.UserAgent, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiList>(dic, m => m.AddTime, false);
            return dic;
        }

        /// <summary>
        /// 添加实体
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static long Insert(VisitAnalyticsApiList model)
        {
            // InsertEntity reports success as a bool, and only then is model.ID read back from the
            // same object that was passed in.
            if (WriteContext.InsertEntity<VisitAnalyticsApiList>(model))
            {
                return model.ID;
            }
            else
            {
                // -1 is returned on failure, so a caller can tell a failed insert apart from an ID
                // that was returned.
                return -1;
            }
        }
        /// <summary>
        /// 修改实体（只允许更新实体model.Id=primaryKey的实体，即获取定一个实体然后更新保存修改）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(VisitAnalyticsApiList model) => WriteContext.UpdateEntity<VisitAnalyticsApiList>(model);

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DeletebyId(long id)
        {
            // The predicate matches on the key, so at most one row can satisfy it.
            return WriteContext.DeleteEntity<VisitAnalyticsApiList>(model => model.ID == id);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="idlist">Id列表</param>
        /// <returns></returns>
        public static bool DeleteList(IList<long> idlist)
        {
            // Only rows whose ID appears in idlist match the predicate, so duplicate IDs in the
            // list add nothing. Under LINQ semantics an empty list matches no row.
            return WriteContext.DeleteEntity<VisitAnalyticsApiList>(model => idlist.Contains(model.ID));
        }

        /// <summary>
        /// 直接删除过期日志，不经过实体删除
        /// 请慎用
        /// </summary>
        public static long DeleteOverTimeList(DateTime currentDay)
        {
            // Only the date is sent as a parameter. The table name is joined in as text, but it
            // comes from TableName and not from the caller. The filter uses a strict less-than, so
            // a row whose AddTime equals currentDay is kept. The condition id>0 is part of the
            // filter as written.
            string strSql = "delete from " + TableName()
                + " where id>0 and AddTime < " + WriteContext.GetPlaceholder("AddTime");

            // GetPlaceholder("AddTime") is called a second time to name the parameter, so the
            // parameter name matches the placeholder in the SQL text. The result of
            // ExecuteSqlCommand is returned as a long.
            return WriteContext.ExecuteSqlCommand(strSql,
            new MyDataParameter(WriteContext.GetPlaceholder("AddTime"), currentDay)
            );
        }

        /// <summary>
        /// 获取详细信息
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static VisitAnalyticsApiList GetModelbyId(long Id)
        {
            // The call passes 1, a filter on the primary key, ordering by ID and false to the
            // inherited GetAllList.
            var modelList = VisitAnalyticsApiListServices.GetAllList(1,
                   model => model.ID == Id, model => model.ID, false);
            // A null or empty result both lead to returning null. Otherwise the first element is
            // returned, and since ID is the key there is at most one match.
            if (modelList != null && modelList.Count > 0)
            {
                return modelList[0];
            }
            return null;
        }
    }
}
