/*
 * Maps hour-grouped visit counters (page, IP and client-id views per AnalyticsDay) to a lowercase
 * table and exposes static write, bulk-merge, delete and single-row lookup helpers over the shared
 * write context. ModelCreating sets the schema and GetDataColumn lists the same columns, so both
 * must change together when a property is added. Excel merges a whole list in batches, matching
 * rows by AnalyticsDay alone rather than by ID.
 */
using Lanravia.Models;
using Lanravia.MySystemData;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
namespace Lanravia.DAL
{
    public class VisitAnalyticsApiDayHourGroupServices : MySystemDataServiceBase<VisitAnalyticsApiDayHourGroup>
    {
        /// <summary>
        /// The table name is the entity type name lowercased, for example
        /// "visitanalyticsapidayhourgroup", and ModelCreating uses it too.
        /// </summary>
        public static string TableName()
        {
            return typeof(VisitAnalyticsApiDayHourGroup).Name.ToLower();
        }
        public override void ModelCreating(System.Data.Entity.DbModelBuilder builder)
        {
            // ID is the key and AnalyticsDay gets an index, which supports the AnalyticsDay
            // matching done by Excel.
            builder.Entity<VisitAnalyticsApiDayHourGroup>().ToTable(TableName());
            builder.Entity<VisitAnalyticsApiDayHourGroup>().HasKey(m => m.ID);
            builder.Entity<VisitAnalyticsApiDayHourGroup>().Property(m => m.ID).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired();
            builder.Entity<VisitAnalyticsApiDayHourGroup>().Property(m => m.AnalyticsDay).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            builder.Entity<VisitAnalyticsApiDayHourGroup>().Property(m => m.PageViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsApiDayHourGroup>().Property(m => m.IPViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsApiDayHourGroup>().Property(m => m.ClientIdViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsApiDayHourGroup>().Property(m => m.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            builder.Entity<VisitAnalyticsApiDayHourGroup>().HasIndex(m => m.AnalyticsDay);
        }
        public static Dictionary<string, bool> GetDataColumn()
        {
            // ID is the only entry added with true; all other columns are added with false.
            Dictionary<string, bool> dicColumn = new Dictionary<string, bool>();
            PropertyHelper.AddProperty<VisitAnalyticsApiDayHourGroup>(dicColumn, m => m.ID, true);
            PropertyHelper.AddProperty<VisitAnalyticsApiDayHourGroup>(dicColumn, m => m.AnalyticsDay, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiDayHourGroup>(dicColumn, m => m.PageViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiDayHourGroup>(dicColumn, m => m.IPViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiDayHourGroup>(dicColumn, m => m.ClientIdViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiDayHourGroup>(dicColumn, m => m.AddTime, false);
            return dicColumn;
        }
        public static long Insert(VisitAnalyticsApiDayHourGroup model)
        {
            // Returns the model's ID after InsertEntity reports success, or -1 when it reports
            // failure.
            return MySystemDataServiceBase.WriteContext.InsertEntity(model) ? model.ID : -1;
        }
        public static bool Update(VisitAnalyticsApiDayHourGroup model)
        {
            return MySystemDataServiceBase.WriteContext.UpdateEntity(model);
        }
        public static bool Excel(IList<VisitAnalyticsApiDayHourGroup> list)
        {
            bool result = false;
            // A null or empty list skips the merge and still returns true, so callers cannot tell
            // it apart from a completed merge.
            if (list != null && list.Count > 0)
            {
                DbContextExtensions.BulkMerge(MySystemDataServiceBase.WriteContext, list, options =>
                {
                    // Values generated by the database, such as new IDs, are not mapped back onto
                    // the list items.
                    options.AutoMapOutputDirection = false;
                    // Rows are sent 2000 per batch, so a list of 4500 items goes out as three
                    // batches of 2000, 2000 and 500.
                    options.BatchSize = 2000;
                    options.ContextFactory = context => MySystemDataServiceBase.WriteContext;
                    // Items whose AnalyticsDay matches no row are inserted; the others update the
                    // matched row.
                    options.InsertIfNotExists = true;
                    // AnalyticsDay alone decides whether an item matches an existing row, so two
                    // items with the same AnalyticsDay target the same row.
                    options.ColumnPrimaryKeyExpression = c => new
                    {
                        AnalyticsDay = c.AnalyticsDay
                    };
                    // ID is left out of the written columns, so the merge never sets or changes
                    // it.
                    options.ColumnInputExpression = m => new
                    {
                        AnalyticsDay = m.AnalyticsDay,
                        PageViews = m.PageViews,
                        IPViews = m.IPViews,
                        ClientIdViews = m.ClientIdViews,
                        AddTime = m.AddTime,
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
        public static bool DeletebyId(long id)
        {
            return MySystemDataServiceBase.WriteContext.DeleteEntity<VisitAnalyticsApiDayHourGroup>(model => model.ID == id);
        }
        public static bool DeleteList(IList<long> idlist)
        {
            // Deletes every row whose ID appears in idlist.
            return MySystemDataServiceBase.WriteContext.DeleteEntity<VisitAnalyticsApiDayHourGroup>(model => idlist.Contains(model.ID));
        }
        public static VisitAnalyticsApiDayHourGroup GetModelbyId(long Id)
        {
            // Asks for at most one row with this ID and returns it, or null when none is found.
            IList<VisitAnalyticsApiDayHourGroup> list = GetAllList(pagesize: 1, where: model => model.ID == Id, OrderByDescending: model => model.ID);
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
