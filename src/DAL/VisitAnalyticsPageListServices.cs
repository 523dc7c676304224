/*
 * Maps the VisitAnalyticsPageList entity to a table named after its lowercased type name, and
 * offers static calls to add, change, delete and look up its rows. ModelCreating sets the key, the
 * column lengths and default arguments, and one index per listed column. GetDataColumn lists the
 * same properties in the same order. Writes go through a WriteContext member and reads through
 * GetAllList. DeleteOverTimeList uses TableName in raw SQL, so the mapping and that statement
 * target the same table.
 */
using Lanravia.Models;
using Lanravia.MySystemData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;


namespace Lanravia.DAL
{
    public class VisitAnalyticsPageListServices:MySystemDataServiceBase<VisitAnalyticsPageList>
    {
        /// <summary>
        /// Lowercases the type name, so VisitAnalyticsPageList becomes visitanalyticspagelist.
        /// Renaming the model class changes the table for both the mapping and the raw delete SQL.
        /// </summary>
        public static string TableName()
        {
            return typeof(VisitAnalyticsPageList).Name.ToLower();
        }
        public override void ModelCreating(System.Data.Entity.DbModelBuilder builder)
        {
            builder.Entity<VisitAnalyticsPageList>().ToTable(TableName());
            // The key set here is the same ID that GetDataColumn flags true and that the lookup
            // and delete methods filter on.
            builder.Entity<VisitAnalyticsPageList>().HasKey(m => m.ID);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.ID).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired();
            // Each bounded text column pairs HasMaxLength with ColumnType_LimitText as its default
            // argument. Url, RefererUrl and UserAgent have no length and take ColumnType_LongText,
            // so a new column should follow whichever pattern matches its size.
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.ClientId).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(100).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.ClientIP).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(128).HasDefaultValue(ColumnType_LimitText);
            // Numeric columns, here and RenderDuration below, pass 0 as the default argument
            // instead of a column-type constant.
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.HttpCode).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.ISP).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.CountryGroup).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.Country).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.ProvinceGroup).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.Province).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.City).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.OperatingSystem).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.OperatingSystemVersion).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.Browser).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.BrowserVersion).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(50).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.PageUrl).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasMaxLength(200).HasDefaultValue(ColumnType_LimitText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.Url).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.RefererUrl).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.RenderDuration).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.UserAgent).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_LongText);
            // AddTime gets the date-time default argument. It is also the column that
            // DeleteOverTimeList compares against, and it is indexed below.
            builder.Entity<VisitAnalyticsPageList>().Property(m => m.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            //以下为创建索引
            builder.Entity<VisitAnalyticsPageList>().HasIndex(m => m.ClientIP);
            // Each HasIndex call covers one column, so a query that filters on two of them gets no
            // composite index.
            builder.Entity<VisitAnalyticsPageList>().HasIndex(m => m.HttpCode);
            builder.Entity<VisitAnalyticsPageList>().HasIndex(m => m.PageUrl);
            builder.Entity<VisitAnalyticsPageList>().HasIndex(m => m.ClientId);
            builder.Entity<VisitAnalyticsPageList>().HasIndex(m => m.CountryGroup);
            builder.Entity<VisitAnalyticsPageList>().HasIndex(m => m.ProvinceGroup);
            builder.Entity<VisitAnalyticsPageList>().HasIndex(m => m.Country);
            builder.Entity<VisitAnalyticsPageList>().HasIndex(m => m.Province);
            builder.Entity<VisitAnalyticsPageList>().HasIndex(m => m.City);
            builder.Entity<VisitAnalyticsPageList>().HasIndex(m => m.AddTime);
        }
        public static Dictionary<string, bool> GetDataColumn()
        {
            // Keys are the property names, added in the same order as the mapping in
            // ModelCreating. A property added to the entity needs an entry here as well.
            var dic = new Dictionary<string, bool>();
            // ID is the only entry flagged true; every other column is false.
            dic.AddProperty<VisitAnalyticsPageList>(m => m.ID, true);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.ClientId, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.ClientIP, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.HttpCode, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.ISP, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.CountryGroup, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.Country, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.ProvinceGroup, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.Province, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.City, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.OperatingSystem, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.OperatingSystemVersion, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.Browser, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.BrowserVersion, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.PageUrl, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.Url, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.RefererUrl, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.RenderDuration, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.UserAgent, false);
            dic.AddProperty<VisitAnalyticsPageList>(m => m.AddTime, false);
            return dic;
        }
        /// <summary>
        /// The returned ID is read from the model after InsertEntity reports success, so it is
        /// whatever ID the model holds after the call. It returns -1 when InsertEntity returns
        /// false.
        /// </summary>
        public static long Insert(VisitAnalyticsPageList model)
        {
            if (WriteContext.InsertEntity(model))
            {
                return model.ID;
            }
            return -1;
        }
        public static bool Update(VisitAnalyticsPageList model)
        {
            return WriteContext.UpdateEntity(model);
        }
        public static bool DeletebyId(long id)
        {
            // Passes a predicate rather than an entity, so the result is whatever DeleteEntity
            // reports for rows matching that ID.
            return WriteContext.DeleteEntity<VisitAnalyticsPageList>(model => model.ID == id);
        }
        public static bool DeleteList(IList<long> idlist)
        {
            // The predicate tests idlist.Contains for each row's ID, so an empty list matches no
            // rows.
            return WriteContext.DeleteEntity<VisitAnalyticsPageList>(model => idlist.Contains(model.ID));
        }
        public static long DeleteOverTimeList(DateTime currentDay)
        {
            // Strict less-than, so a row stamped exactly at currentDay is kept and only older rows
            // are removed. The table name is joined into the text, but the date goes in through a
            // placeholder.
            var sql= "delete from " + TableName() + " where id>0 and AddTime < " + WriteContext.GetPlaceholder("AddTime");
            // The parameter name comes from the same GetPlaceholder call as the SQL text, so the
            // two stay matched. The returned count is whatever ExecuteSqlCommand reports.
            return WriteContext.ExecuteSqlCommand(sql, new MyDataParameter(WriteContext.GetPlaceholder("AddTime"), currentDay));
        }

        public static VisitAnalyticsPageList GetModelbyId(long Id)
        {
            // Filters on ID and orders by ID with the false flag, then returns the first element.
            // It returns null when GetAllList gives null or an empty list.
            var list = GetAllList(1, model => (model.ID == Id), model => model.ID, false);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

    }
}
