/*
 * Maps daily visit counters, holding today's and yesterday's page, IP and client-id views for each
 * AnalyticsDay, to a lowercase table and offers static insert, update, delete and single-row
 * lookup helpers on the shared write context. ModelCreating defines the schema and GetDataColumn
 * lists the same nine columns, so a new property has to be added in both. Unlike the hour-group
 * service there is no bulk merge; rows are written one entity at a time.
 */
using Lanravia.Models;
using Lanravia.MySystemData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
namespace Lanravia.DAL
{
    public class VisitAnalyticsApiDayServices : MySystemDataServiceBase<VisitAnalyticsApiDay>
    {
        /// <summary>
        /// The table name is the lowercased type name, for example "visitanalyticsapiday", and
        /// ModelCreating relies on it.
        /// </summary>
        public static string TableName()
        {
            return typeof(VisitAnalyticsApiDay).Name.ToLower();
        }
        public override void ModelCreating(System.Data.Entity.DbModelBuilder builder)
        {
            // ID is the key and AnalyticsDay is indexed so lookups by day do not scan the table.
            builder.Entity<VisitAnalyticsApiDay>().ToTable(TableName());
            builder.Entity<VisitAnalyticsApiDay>().HasKey(m => m.ID);
            builder.Entity<VisitAnalyticsApiDay>().Property(m => m.ID).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired();
            // Every counter column is required with a default of 0, and both date columns default
            // to ColumnType_DateTime.
            builder.Entity<VisitAnalyticsApiDay>().Property(m => m.AnalyticsDay).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            builder.Entity<VisitAnalyticsApiDay>().Property(m => m.PageViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsApiDay>().Property(m => m.IPViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsApiDay>().Property(m => m.ClientIdViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            // The Yesterday columns are stored beside today's counters on the same row and are
            // written only through Insert and Update.
            builder.Entity<VisitAnalyticsApiDay>().Property(m => m.YesterdayPageViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsApiDay>().Property(m => m.YesterdayIPViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsApiDay>().Property(m => m.YesterdayClientIdViews).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(0);
            builder.Entity<VisitAnalyticsApiDay>().Property(m => m.AddTime).IsUnicode(MyDataHelperAbstract.IsUnicode).IsRequired().HasDefaultValue(ColumnType_DateTime);
            builder.Entity<VisitAnalyticsApiDay>().HasIndex(m => m.AnalyticsDay);
        }
        public static Dictionary<string, bool> GetDataColumn()
        {
            // ID is added with true and every other column with false; the order follows the
            // properties configured in ModelCreating.
            Dictionary<string, bool> dicColumn = new Dictionary<string, bool>();
            PropertyHelper.AddProperty<VisitAnalyticsApiDay>(dicColumn, m => m.ID, true);
            PropertyHelper.AddProperty<VisitAnalyticsApiDay>(dicColumn, m => m.AnalyticsDay, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiDay>(dicColumn, m => m.PageViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiDay>(dicColumn, m => m.IPViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiDay>(dicColumn, m => m.ClientIdViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiDay>(dicColumn, m => m.YesterdayPageViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiDay>(dicColumn, m => m.YesterdayIPViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiDay>(dicColumn, m => m.YesterdayClientIdViews, false);
            PropertyHelper.AddProperty<VisitAnalyticsApiDay>(dicColumn, m => m.AddTime, false);
            return dicColumn;
        }
        public static long Insert(VisitAnalyticsApiDay model)
        {
            // Gives back the model's ID when InsertEntity succeeds and -1 when it does not, so
            // callers should check for -1 before using the value.
            return MySystemDataServiceBase.WriteContext.InsertEntity(model) ? model.ID : -1;
        }
        public static bool Update(VisitAnalyticsApiDay model)
        {
            return MySystemDataServiceBase.WriteContext.UpdateEntity(model);
        }
        public static bool DeletebyId(long id)
        {
            // Deletes the row with this ID and returns the result of DeleteEntity.
            return MySystemDataServiceBase.WriteContext.DeleteEntity<VisitAnalyticsApiDay>(model => model.ID == id);
        }
        public static bool DeleteList(IList<long> idlist)
        {
            // Removes every row whose ID is contained in idlist.
            return MySystemDataServiceBase.WriteContext.DeleteEntity<VisitAnalyticsApiDay>(model => idlist.Contains(model.ID));
        }
        public static VisitAnalyticsApiDay GetModelbyId(long Id)
        {
            // Requests a single-row page filtered on ID; the descending order has no effect with
            // one match.
            IList<VisitAnalyticsApiDay> list = GetAllList(pagesize: 1, where: model => model.ID == Id, OrderByDescending: model => model.ID);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else
            {
                // Returns null when no row has the given ID.
                return null;
            }
        }
    }
}
