/*
 * Builds and reads one summary row per calendar day of local API visit records. InsertOrUpdate
 * counts a day's raw records, distinct ClientIP values and distinct ClientId values, copies the
 * previous day's totals from its summary row, then replaces any rows already stored for that day.
 * GetAllListByDay returns one row per day over a range, filling gaps with unsaved empty rows and
 * passing missing or duplicated days back to InsertOrUpdate. Each successful insert or delete
 * clears the cache entries keyed with the Command prefix.
 */
using Lanravia.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Web;

namespace Lanravia.BLL
{
    /// <summary>
    /// 访问统计-本地Api日统计数据 管理者
    /// </summary>
    public class VisitAnalyticsApiDayManager
    {
        /// <summary>
        /// Serves both as the label given to every ResultModel and as the cache key prefix cleared
        /// by RemoveCache.
        /// </summary>
        private static string Command = "VisitAnalyticsApiDay";

        /// <summary>
        /// 移除所有的缓存
        /// </summary>
        public static void RemoveCache()
        {
            // Called after each successful insert or delete, so cached results for this table are
            // dropped whenever rows change.
            CacheHelper.RemoveStart(Command + "_");
        }
        /// <summary>
        /// 统计指定日期的数据并插入（已存在的数据先删除）
        /// </summary>
        /// <param name="currentDay">要统计的日期</param>
        /// <returns></returns>
        public static ResultModel InsertOrUpdate(DateTime currentDay)
        {
            ResultModel re = new ResultModel(Command);
            // Truncating to midnight lets the equality tests on AnalyticsDay here and in
            // GetModelbyDate match the stored value exactly.
            currentDay = currentDay.Date;
            VisitAnalyticsApiDay model = new VisitAnalyticsApiDay();
            model.AnalyticsDay = currentDay;
            var minDay = currentDay.Date;
            // The range is half-open: for day D it runs from D 00:00 inclusive to D+1 00:00
            // exclusive, so a record stamped exactly at midnight counts toward the later day.
            var maxDay = currentDay.AddDays(1).Date;
            model.PageViews = VisitAnalyticsApiListManager.GetCount(m => m.AddTime >= minDay && m.AddTime < maxDay);
            model.IPViews = VisitAnalyticsApiListManager.GetDistinctCount(m => m.ClientIP, m => m.AddTime >= minDay && m.AddTime < maxDay);
            model.ClientIdViews = VisitAnalyticsApiListManager.GetDistinctCount(m => m.ClientId, m => m.AddTime >= minDay && m.AddTime < maxDay);
            // The same two variables are reused for a one-day window ending at currentDay, used to
            // look up yesterday's summary row.
            minDay = currentDay.Date.AddDays(-1);
            maxDay = currentDay.Date;
            var lastDayList = GetAllList(0, m => m.AnalyticsDay >= minDay && m.AnalyticsDay < maxDay);
            if (lastDayList != null)
            {
                // Sum returns 0 when yesterday has no summary row; if several rows exist for
                // yesterday, their values are added together.
                model.YesterdayPageViews = lastDayList.Where(m => m.AnalyticsDay == currentDay.AddDays(-1)).Sum(m => m.PageViews);
                model.YesterdayIPViews = lastDayList.Where(m => m.AnalyticsDay == currentDay.AddDays(-1)).Sum(m => m.IPViews);
                model.YesterdayClientIdViews = lastDayList.Where(m => m.AnalyticsDay == currentDay.AddDays(-1)).Sum(m => m.ClientIdViews);
            }
            model.AddTime = TimeHelper.Now;

            //删除已经存在的数据
            var list = GetAllList(0, m => m.AnalyticsDay == currentDay);
            if (list != null)
            {
                // An empty list reaches DeleteList, which answers with code 3000; that result is
                // ignored and the insert still runs.
                DeleteList(list.Select(m => m.ID).ToList());
            }
            //插入数据
            model.ID = Lanravia.DAL.VisitAnalyticsApiDayServices.Insert(model);
            if (model.ID > 0)
            {
                RemoveCache();
                re.Set(true, 1002, "操作成功！", model);
            }
            else
            {
                re.Set(false, 1003, "操作失败！");
            }
            return re;
        }
        /// <summary>
        /// 根据主键ID删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static ResultModel DeletebyId(long id)
        {
            ResultModel re = new ResultModel(Command);

            // A row that is already gone is reported as success (3001, payload 0), so deleting the
            // same ID twice does not fail.
            if (GetModelbyId(id) == null)
            {
                re.Set(true, 3001, "操作成功！该数据已删除！", 0);
            }
            else if (DAL.VisitAnalyticsApiDayServices.DeletebyId(id))
            {
                RemoveCache();
                re.Set(true, 3002, "操作成功！");
            }
            else
            {
                re.Set(false, 3003, "操作失败！");
            }
            return re;
        }
        /// <summary>
        /// 根据主键ID集合批量删除
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        public static ResultModel DeleteList(IList<long> idlist)
        {
            ResultModel re = new ResultModel(Command);
            if (idlist == null || idlist.Count == 0)
            {
                re.Set(false, 3000, "请选择要删除的信息！");
            }
            else
            {
                // At least one of the requested IDs must exist; if so, the whole idlist is passed
                // on, including any IDs that were not found.
                var list = GetAllList(0, li => idlist.Contains(li.ID));
                if (list == null || list.Count == 0)
                {
                    re.Set(false, 3000, "请选择要删除的信息！");
                }
                else if (DAL.VisitAnalyticsApiDayServices.DeleteList(idlist))
                {

                    RemoveCache();
                    re.Set(true, 3004, "操作成功！");
                }
                else
                {
                    re.Set(false, 3005, "操作失败！");
                }
            }
            return re;
        }
        /// <summary>
        /// 得到模型数据 根据主键ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static VisitAnalyticsApiDay GetModelbyId(long ID)
        {
            return DAL.VisitAnalyticsApiDayServices.GetModelbyId(ID);
        }
        /// <summary>
        /// 得到模型数据 根据日期
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public static VisitAnalyticsApiDay GetModelbyDate(DateTime day)
        {
            day = day.Date;
            // Takes one row ordered by ID ascending, so when a day has duplicates the earliest
            // inserted row is returned.
            var list = GetAllList(1, model => model.AnalyticsDay == day, model => model.ID);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        /// <summary>
        /// 得到数据列表 全部数据
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="doCount"></param>
        /// <param name="linqOrder"></param>
        /// <param name="isDesc"></param>
        /// <param name="linqWhere"></param>
        /// <returns></returns>
        public static IList<VisitAnalyticsApiDay> GetAllList(int pageSize, int pageIndex, out long doCount, Expression<Func<VisitAnalyticsApiDay, object>> linqOrder = null, Boolean isDesc = false, Expression<Func<VisitAnalyticsApiDay, bool>> linqWhere = null)
        {
            // Pass-through to the shared data service with a single sort key; doCount receives the
            // count reported by that service.
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsApiDay>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, isDesc, linqWhere);
        }
        public static IList<VisitAnalyticsApiDay> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<Expression<Func<VisitAnalyticsApiDay, object>>, Boolean> linqOrder, Expression<Func<VisitAnalyticsApiDay, bool>> linqWhere = null)
        {
            // In this overload each order expression maps to its own descending flag, allowing
            // sorts on several keys.
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsApiDay>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);
        }
        /// <summary>
        /// 得到数据列表 根据Count
        /// </summary>
        /// <param name="count">Count</param>
        /// <param name="linqWhere">linq条件</param>
        /// <param name="linqOrder">Order表达式</param>
        /// <param name="isDesc">是否倒序</param>
        /// <returns></returns>
        public static IList<VisitAnalyticsApiDay> GetAllList(int count = 0, Expression<Func<VisitAnalyticsApiDay, bool>> linqWhere = null, Expression<Func<VisitAnalyticsApiDay, object>> linqOrder = null, Boolean isDesc = false)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsApiDay>.GetAllList(count, linqWhere, linqOrder, isDesc);
        }
        public static IList<VisitAnalyticsApiDay> GetAllList(int count, Expression<Func<VisitAnalyticsApiDay, bool>> linqWhere, Dictionary<Expression<Func<VisitAnalyticsApiDay, object>>, Boolean> linqOrder)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsApiDay>.GetAllList(count, linqWhere, linqOrder);
        }
        #region 得到数据计数
        /// <summary>
        /// 得到数据计数 根据条件
        /// </summary>
        /// <param name="linqWhere">linq条件</param>
        /// <returns></returns>
        public static Int64 GetCount(Expression<Func<VisitAnalyticsApiDay, bool>> linqWhere = null)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsApiDay>.GetCount(linqWhere);
        }
        #endregion
        /// <summary>
        /// 得到数据列表 得到时间之间的列表
        /// </summary>
        /// <param name="minDay"></param>
        /// <param name="maxDay"></param>
        /// <returns></returns>
        public static IList<VisitAnalyticsApiDay> GetAllListByDay(DateTime minDay, DateTime maxDay)
        {
            // Only minDay is truncated to the date; maxDay keeps its time part, so a maxDay of D+2
            // 10:00 still includes the row for D+2.
            var list = GetAllList(0, m => m.AnalyticsDay >= minDay.Date && m.AnalyticsDay < maxDay,m => m.AnalyticsDay) ?? new List<VisitAnalyticsApiDay>();
           
            var newList = new List<VisitAnalyticsApiDay>();
            var insertList = new List<DateTime>();
            // For minDay D and maxDay D+3 the loop visits D, D+1 and D+2, producing exactly one
            // output row each.
            for (var day = minDay.Date; day < maxDay; day = day.AddDays(1))
            {
                // Duplicates are ordered by PageViews descending, so the row with the highest
                // count is the one returned.
                var dayRecords = list.Where(x => x.AnalyticsDay == day)?.OrderByDescending(m => m.PageViews);

                //先记录时间，循环后面再统一添加
                if (dayRecords == null || dayRecords.Count() == 0)
                {
                    insertList.Add(day);
                    // This placeholder is never saved; its counts keep their default values and it
                    // stands in only for this response.
                    var noData = new VisitAnalyticsApiDay()
                    {
                        AnalyticsDay = day,
                        AddTime = TimeHelper.Now
                    };
                    newList.Add(noData);
                }
                else
                {
                    if (dayRecords.Count() > 1)
                    {
                        // A day with more than one stored row is queued too, because
                        // InsertOrUpdate deletes every row for that day and inserts a single fresh
                        // one.
                        insertList.Add(dayRecords.FirstOrDefault().AnalyticsDay.Date);
                    }
                    newList.Add(dayRecords.FirstOrDefault());
                }
            }

            //如果还存在缺失的数据，重新统计
            if (insertList.Any())
            {

                //重新统计
                TaskHelper.Run(() =>
                {
                    // insertList is built in ascending date order, so a day recomputed earlier in
                    // this loop already exists when a later day reads it as its yesterday row.
                    foreach (var item in insertList)
                    {
                        InsertOrUpdate(item);
                    }
                });
            }

            // The returned list holds the placeholders and chosen rows from before recomputation,
            // not the rows InsertOrUpdate writes.
            return newList.OrderBy(m => m.AnalyticsDay).ToList();
        }
    }
}
