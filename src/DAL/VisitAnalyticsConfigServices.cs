/*
 * Maps the VisitAnalyticsConfig entity to its database table and offers static helpers to insert,
 * update, delete and look up its records. ModelCreating fixes the table name, key, column lengths,
 * required flags and defaults, and GetDataColumn lists the same properties with a flag set only
 * for ID. Writes go through the inherited WriteContext and lookups through the inherited
 * GetAllList, so no state is kept here beyond what the base class supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using Lanravia.Models;
namespace Lanravia.DAL
{
    /// <summary>
    /// 百度统计-配置信息服务
    /// </summary>
    public class VisitAnalyticsConfigServices: Lanravia.MySystemData.MySystemDataServiceBase<VisitAnalyticsConfig>
    {
        /// <summary>
        /// Derives the table name from the entity type by lowercasing it, so VisitAnalyticsConfig
        /// becomes "visitanalyticsconfig"; renaming the class renames the table ModelCreating maps
        /// to.
        /// </summary>
        public static string TableName()
        {
            return typeof(VisitAnalyticsConfig).Name.ToLower();
        }

        public override void ModelCreating(DbModelBuilder builder)
        {

            // Every property configured below is marked required, so each column needs a value or
            // the default given here.
            builder.Entity<VisitAnalyticsConfig>().ToTable(TableName());
            builder.Entity<VisitAnalyticsConfig>().HasKey(m => m.ID);
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.ID).IsUnicode(IsUnicode).IsRequired();


            // Both enum columns start at the enum's own "unset" or "hidden" member rather than at
            // a numeric value.
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.BaiduAccountMode).IsUnicode(IsUnicode).IsRequired().HasEnumColumnType().HasDefaultValue(Lanravia.Enum.BaiduTongjiAccountMode.未设置);
            // Account credentials share a 200-character limit and the base-class
            // ColumnType_LimitText default.
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.Username).IsUnicode(IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.UserId).IsUnicode(IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.AppId).IsUnicode(IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.SecretKey).IsUnicode(IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue(ColumnType_LimitText);
            // Both tokens, and ExcludeSuffixNames further down, allow up to 1000 characters, five
            // times the credential limit.
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.AccessToken).IsUnicode(IsUnicode).IsRequired().HasMaxLength(1000).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.RefreshToken).IsUnicode(IsUnicode).IsRequired().HasMaxLength(1000).HasDefaultValue(ColumnType_LimitText);
            // SiteID is the shortest text column, capped at 50 characters.
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.SiteID).IsUnicode(IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText); 

            builder.Entity<VisitAnalyticsConfig>().Property(m => m.SystemShowTongji).IsUnicode(IsUnicode).IsRequired().HasEnumColumnType().HasDefaultValue(Lanravia.Enum.SystemShowTongjiMode.不显示);
            // All three logging switches default to false and SaveDays to 0, so a new row starts
            // with logging off.
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.EnableLogPages).IsUnicode(IsUnicode).IsRequired().HasDefaultValue(false);
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.EnableLogApis).IsUnicode(IsUnicode).IsRequired().HasDefaultValue(false);
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.LogIllegalAccess).IsUnicode(IsUnicode).IsRequired().HasDefaultValue(false);
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.SaveDays).IsUnicode(IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.ExcludeSuffixNames).IsUnicode(IsUnicode).IsRequired().HasMaxLength(1000).HasDefaultValue(ColumnType_LimitText);

            // Audit columns: times default to the base-class ColumnType_DateTime value and the IP
            // columns allow 128 characters.
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.AddTime).IsUnicode(IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.AddIP).IsUnicode(IsUnicode).IsRequired().HasMaxLength(128).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.UpdateTime).IsUnicode(IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            builder.Entity<VisitAnalyticsConfig>().Property(m => m.UpdateIP).IsUnicode(IsUnicode).IsRequired().HasMaxLength(128).HasDefaultValue(ColumnType_LimitText);
        }

        /// <summary>
        /// 获取数据列
        /// </summary>
        public static Dictionary<string, bool> GetDataColumn()
        {
            // Holds one entry per mapped property; adding a property to the model means adding it
            // here as well as in ModelCreating.
            var dic = new Dictionary<string, bool>();

            // ID is the only property passed true, matching the key set with HasKey in
            // ModelCreating.
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.ID, true);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.BaiduAccountMode, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.Username, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.UserId, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.AppId, false); 
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.SecretKey, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.AccessToken, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.RefreshToken, false); 
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.SiteID, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.SystemShowTongji, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.EnableLogPages, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.EnableLogApis, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.LogIllegalAccess, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.SaveDays, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.ExcludeSuffixNames, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.AddTime, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.AddIP, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.UpdateTime, false);
            PropertyHelper.AddProperty<VisitAnalyticsConfig>(dic, m => m.UpdateIP, false);


            return dic;
        }
        //添加数据
        public static long Insert(VisitAnalyticsConfig model)
        {
            // Returns the model's ID as it reads after a successful insert, and -1 when
            // InsertEntity reports failure, so callers must test for -1 rather than for an
            // exception.
            if (WriteContext.InsertEntity<VisitAnalyticsConfig>(model))
            {
                return model.ID;
            }
            else
            {
                return -1;
            }
        }

        //修改数据
        public static bool Update(VisitAnalyticsConfig model)
        {
            // Passes the result of UpdateEntity straight through, so false is the only sign of a
            // failed update.
            return WriteContext.UpdateEntity<VisitAnalyticsConfig>(model);
        }
        //ID删除
        public static bool DeletebyId(long id)
        {
            // Deletes by a predicate on ID rather than by loading the record first.
            return WriteContext.DeleteEntity<VisitAnalyticsConfig>(model => model.ID == id);
        }

        public static bool DeleteList(IList<long> idlist)
        {
            // The predicate tests membership in idlist, so an empty list matches no row.
            return WriteContext.DeleteEntity<VisitAnalyticsConfig>(model => idlist.Contains(model.ID));
        }

        public static VisitAnalyticsConfig GetModelbyId(long Id)
        {
            // Filters on ID and orders by ID; only the first element of the result is used, and a
            // null or empty result yields null.
            var list = GetAllList(1, model => model.ID == Id, model => model.ID, false);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }
    }
}
