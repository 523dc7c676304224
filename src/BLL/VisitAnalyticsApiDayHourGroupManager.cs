/*
 * Turns raw visit records into per-hour summary rows: GetHourGroupModel counts one hour window
 * from VisitAnalyticsApiListManager, and the insert methods pass the built rows to
 * VisitAnalyticsApiDayHourGroupServices.Excel and clear the cache prefix when it succeeds. The
 * read methods GetAllListByDay and GetAllListByLast24 check whether the stored hours are complete.
 * If not, they start a recompute through TaskHelper.Run and return a full set of hour slots in
 * which missing hours are empty rows that carry only AnalyticsDay. Each write that succeeds calls
 * RemoveCache, so cached reads under the Command prefix are dropped after data changes.
 */
using Lanravia.DAL;
using Lanravia.Models;
using Lanravia.MySystemData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Lanravia.BLL
{
    public class VisitAnalyticsApiDayHourGroupManager
    {
        /// <summary>
        /// Key prefix shared by ResultModel and RemoveCache; RemoveCache passes Command + "_" to
        /// CacheHelper.RemoveStart.
        /// </summary>
        private static string Command = "VisitAnalyticsApiDayHourGroup";
        //删除缓存
        public static void RemoveCache() { CacheHelper.RemoveStart(Command + "_"); }

        /// <summary>
        /// 默认的小时分组
        /// </summary>
        public static IList<int> HourGroupList
        {
            get
            {
                // Builds a new list of hours 0 to 23 on every access, so callers may change it
                // without affecting later reads.
                return Enumerable.Range(0, 24).ToList();
            }
        }

        /// <summary>
        /// 按日期新增或更新
        /// </summary>
        /// <param name="currentDay"></param>
        /// <returns></returns>
        public static ResultModel InsertOrUpdateDay(DateTime currentDay)
        {
            ResultModel resultModel = new ResultModel(Command);
            // Compares dates only, so any time later today is still accepted; only a later
            // calendar day gets code 1000.
            if (currentDay.Date > TimeHelper.Now.Date)
            {
                resultModel.Set(false, 1000, "该日期超过了当前日期！");
                return resultModel;
            }
            // Truncated so every slot is counted from midnight; GetHourGroupModel truncates again,
            // so this only normalises the value.
            currentDay = currentDay.Date;
            IList<VisitAnalyticsApiDayHourGroup> excelList;
            if (currentDay.Date == TimeHelper.Now.Date)
            {
                // For today only hours that have started are built; at 14:35 this yields hours 0
                // to 14, 15 rows, so no row is written for an hour that has not begun.
                excelList = HourGroupList.Where(x => x <= TimeHelper.Now.Hour).Select(x => GetHourGroupModel(currentDay, x)).ToList();
            }
            else
            {
                // A past day always gets all 24 hourly rows.
                excelList = HourGroupList.Select(x => GetHourGroupModel(currentDay, x)).ToList();
            }

            // Counts for every hour are computed before this single call, so a failure returns
            // code 1003 without clearing the cache.
            if (VisitAnalyticsApiDayHourGroupServices.Excel(excelList))
            {
                RemoveCache(); resultModel.Set(true, 1002, "操作成功！");
            }
            else
            {
                resultModel.Set(false, 1003, "操作失败！");
            }
            return resultModel;
        }

        /// <summary>
        /// 按小时新增或更新
        /// </summary>
        /// <param name="hourTime"></param>
        /// <returns></returns>
        public static ResultModel InsertOrUpdateHour(DateTime hourTime)
        {
            ResultModel resultModel = new ResultModel(Command);
            // Recomputes one hour from hourTime's date and hour; unlike InsertOrUpdateDay there is
            // no check against a future time.
            if (VisitAnalyticsApiDayHourGroupServices.Excel(new List<VisitAnalyticsApiDayHourGroup>() { GetHourGroupModel(hourTime.Date, hourTime.Hour) }))
            {
                RemoveCache(); resultModel.Set(true, 1002, "操作成功！");
            }
            else
            {
                resultModel.Set(false, 1003, "操作失败！");
            }
            return resultModel;
        }

        /// <summary>
        /// 获取指定日期的小时统计信息
        /// </summary>
        /// <param name="date"></param>
        /// <param name="hour"></param>
        /// <returns></returns>
        public static VisitAnalyticsApiDayHourGroup GetHourGroupModel(DateTime date, int hour)
        {
            // Out-of-range hours are clamped rather than rejected: -3 becomes 0 and 30 becomes 23,
            // so the window always lies inside the given day's hours.
            if (hour < 0) hour = 0;
            else if (hour > 23) hour = 23;
            DateTime currentDay = date.Date;
            DateTime minDay = currentDay.Date.AddHours(hour);
            // Upper bound is exclusive; for hour 23 the window is 23:00 up to, but not including,
            // 00:00 of the next day.
            DateTime maxDay = currentDay.AddHours(hour + 1);
            // AnalyticsDay holds the hour start, not midnight; the read methods match rows on this
            // exact value.
            VisitAnalyticsApiDayHourGroup model = new VisitAnalyticsApiDayHourGroup()
            {
                AnalyticsDay = minDay,
                AddTime = TimeHelper.Now
            };
            // PageViews counts every record in the window, while the next two lines count distinct
            // ClientIP and distinct ClientId values over the same window.
            model.PageViews = VisitAnalyticsApiListManager.GetCount(m => m.AddTime >= minDay && m.AddTime < maxDay);
            model.IPViews = VisitAnalyticsApiListManager.GetDistinctCount(m => m.ClientIP, m => m.AddTime >= minDay && m.AddTime < maxDay);
            model.ClientIdViews = VisitAnalyticsApiListManager.GetDistinctCount(m => m.ClientId, m => m.AddTime >= minDay && m.AddTime < maxDay);
            return model;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static ResultModel DeletebyId(long id)
        {
            ResultModel resultModel = new ResultModel(Command);
            // A row that is already gone counts as success with code 3001, so deleting twice does
            // not report an error.
            if (GetModelbyId(id) == null)
            {
                resultModel.Set(true, 3001, "操作成功！该数据已删除！", 0);
                return resultModel;
            }

            if (VisitAnalyticsApiDayHourGroupServices.DeletebyId(id))
            {
                RemoveCache(); resultModel.Set(true, 3002, "操作成功！");
            }
            else
            {
                resultModel.Set(false, 3003, "操作失败！");
            }
            return resultModel;
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        public static ResultModel DeleteList(IList<long> idlist)
        {
            ResultModel resultModel = new ResultModel(Command);
            // A null or empty id list fails with code 3000 before any query runs.
            if (idlist == null || idlist.Count == 0)
            {
                resultModel.Set(false, 3000, "请选择要删除的信息！");
                return resultModel;
            }
            //先查询是否存在
            IList<VisitAnalyticsApiDayHourGroup> list = GetAllList(linqWhere: li => idlist.Contains(li.ID));
            // If none of the ids exist the call also fails with 3000; if only some exist, the
            // whole idlist is still passed on for deletion.
            if (list == null || list.Count == 0)
            {
                resultModel.Set(false, 3000, "请选择要删除的信息！");
                return resultModel;
            }
            if (VisitAnalyticsApiDayHourGroupServices.DeleteList(idlist))
            {
                RemoveCache(); resultModel.Set(true, 3004, "操作成功！");
            }
            else
            {
                resultModel.Set(false, 3005, "操作失败！");
            }
            return resultModel;
        }

        /// <summary>
        /// 获取单个实例
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static VisitAnalyticsApiDayHourGroup GetModelbyId(long ID)
        {
            return VisitAnalyticsApiDayHourGroupServices.GetModelbyId(ID);
        }

        /// <summary>
        /// 根据日期来获取行对象
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public static VisitAnalyticsApiDayHourGroup GetModelbyDate(DateTime day)
        {
            day = day.Date;
            // Because AnalyticsDay stores the hour start, matching on midnight finds only the
            // hour-0 row; the lowest ID wins when there are duplicates.
            var list = GetAllList(count: 1, linqWhere: model => model.AnalyticsDay == day, linqOrder: model => model.ID);
            if (list != null && list.Count > 0) return list[0];
            else return null;
        }
        /// <summary>
        /// 获取全表数据 
        /// </summary>
        /// <param name="pageSize">页大小</param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="doCount">返回总共有多少页</param>
        /// <param name="linqOrder">按什么字段排序，不传递则按ID排序</param>
        /// <param name="isDesc">是否倒序（true,倒序；false，正序）</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <returns></returns>
        public static IList<VisitAnalyticsApiDayHourGroup> GetAllList(int pageSize, int pageIndex, out long doCount, Expression<Func<VisitAnalyticsApiDayHourGroup, object>> linqOrder = null, bool isDesc = false, Expression<Func<VisitAnalyticsApiDayHourGroup, bool>> linqWhere = null)
        {
            return VisitAnalyticsApiDayHourGroupServices.GetAllList(pageSize, pageIndex, out doCount, linqOrder, isDesc, linqWhere);
        }

        /// <summary>
        /// 获取全表数据 
        /// </summary>
        /// <param name="pageSize">页大小</param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="doCount">返回总共有多少页</param>
        /// <param name="linqOrder">排序字段</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <returns></returns>
        public static IList<VisitAnalyticsApiDayHourGroup> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<Expression<Func<VisitAnalyticsApiDayHourGroup, object>>, bool> linqOrder, Expression<Func<VisitAnalyticsApiDayHourGroup, bool>> linqWhere = null)
        {
            return VisitAnalyticsApiDayHourGroupServices.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);
        }

        /// <summary>
        /// 获取前N条记录
        /// </summary>
        /// <param name="count">是否大于0，默认则查全部</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <param name="linqOrder">排序字段</param>
        /// <param name="isDesc">是否倒排序</param>
        /// <returns></returns>
        public static IList<VisitAnalyticsApiDayHourGroup> GetAllList(int count = 0, Expression<Func<VisitAnalyticsApiDayHourGroup, bool>> linqWhere = null, Expression<Func<VisitAnalyticsApiDayHourGroup, object>> linqOrder = null, bool isDesc = false)
        {
            return VisitAnalyticsApiDayHourGroupServices.GetAllList(count, linqWhere, linqOrder, isDesc);
        }

        /// <summary>
        /// 获取前N条记录
        /// </summary>
        /// <param name="count">是否大于0，默认则查全部</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <param name="linqOrder">排序字段</param>
        /// <returns></returns>
        public static IList<VisitAnalyticsApiDayHourGroup> GetAllList(int count, Expression<Func<VisitAnalyticsApiDayHourGroup, bool>> linqWhere, Dictionary<Expression<Func<VisitAnalyticsApiDayHourGroup, object>>, bool> linqOrder)
        {
            return VisitAnalyticsApiDayHourGroupServices.GetAllList(count, linqWhere, linqOrder);
        }

        /// <summary>
        /// 查询表的数据个数
        /// </summary>
        /// <param name="linqWhere"></param>
        /// <returns></returns>
        public static long GetCount(Expression<Func<VisitAnalyticsApiDayHourGroup, bool>> linqWhere = null)
        {
            return VisitAnalyticsApiDayHourGroupServices.GetCount(linqWhere);
        }

        /// <summary>
        /// 获取指定日期每个小时的统计数据
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public static IList<VisitAnalyticsApiDayHourGroup> GetAllListByDay(DateTime day)
        {
            // A future day returns an empty list without starting a recompute.
            if (day.Date > TimeHelper.Now.Date) return new List<VisitAnalyticsApiDayHourGroup>();
            DateTime minDay = day.Date;
            DateTime maxDay = minDay.AddDays(1);
            // The range covers the whole day, from midnight up to the next midnight, ordered by
            // hour.
            IList<VisitAnalyticsApiDayHourGroup> list = GetAllList(linqWhere: m => m.AnalyticsDay >= minDay && m.AnalyticsDay < maxDay, linqOrder: m => m.AnalyticsDay);
            if (list != null)
            {
                //若为今天的话，则也需要小时数等于当前小时数
                if (day.Date == TimeHelper.Now.Date)
                {
                    // Today counts as complete when there is one row per started hour; at 09:10
                    // that means 10 rows.
                    if (list.Count == TimeHelper.Now.Hour + 1) return list;
                }
                // Any other day, or today with a different count, is complete only with exactly 24
                // rows; reaching here with fewer starts the recompute below.
                if (list.Count == 24) return list;
            }

            // The recompute's result is not used here; the list returned below is built only from
            // the rows already read.
            TaskHelper.Run(() => { InsertOrUpdateDay(minDay); });

            if (list == null) list = new List<VisitAnalyticsApiDayHourGroup>();
            // Always returns 24 slots in hour order, even for today; hours with no stored row,
            // including hours still to come, get an empty row with just AnalyticsDay set.
            return HourGroupList.Select(x =>
            {
                var group = list.FirstOrDefault(m => m.AnalyticsDay == minDay.AddHours(x));
                if (group == null) { group = new VisitAnalyticsApiDayHourGroup(); group.AnalyticsDay = minDay.AddHours(x); }
                return group;
            }).ToList();
        }

        /// <summary>
        /// 获取过去24小时数据，每个小时一个
        /// </summary>
        /// <returns></returns>
        public static IList<VisitAnalyticsApiDayHourGroup> GetAllListByLast24()
        {
            var now = TimeHelper.Now;
            var minDay = now.AddHours(-24);
            // Takes up to 24 rows strictly after now minus 24 hours, newest first; at 10:30 that
            // covers yesterday 11:00 through today 10:00.
            var list = GetAllList(24, m => m.AnalyticsDay > minDay, m => m.AnalyticsDay, true);
            if (list == null || list.Count < 24)
            {
                // Fewer than 24 rows triggers a recompute of yesterday and today, the two days the
                // window can span.
                TaskHelper.Run(() => { InsertOrUpdateDay(TimeHelper.Now.AddDays(-1)); InsertOrUpdateDay(TimeHelper.Now); });
                if (list == null || !list.Any())
                {
                    DateTime currentDay = TimeHelper.Now.Date;
                    var currentHour = currentDay.AddHours(TimeHelper.Now.Hour);
                    // With no rows at all, 24 empty slots are made counting back from the current
                    // hour start, e.g. 10:00 back to yesterday 11:00.
                    list = Enumerable.Range(0, 24).Select(x => new VisitAnalyticsApiDayHourGroup()
                    {
                        AnalyticsDay = currentHour.AddHours(0 - x),
                    }).ToList();
                }
                else
                {
                    DateTime currentDay = TimeHelper.Now.Date;
                    var currentHour = currentDay.AddHours(TimeHelper.Now.Hour);
                    // Same 24 slots as above, but each one reuses a stored row whose AnalyticsDay
                    // equals that hour start; missing hours become empty rows.
                    list = Enumerable.Range(0, 24).Select(x =>
                    {
                        var item = list.FirstOrDefault(m => m.AnalyticsDay == currentHour.AddHours(0 - x));
                        if (item == null)
                        {
                            item = new VisitAnalyticsApiDayHourGroup();
                            item.AnalyticsDay = currentHour.AddHours(0 - x);
                        }
                        return item;
                    }).ToList();
                }
            }
            // Both the complete and the gap-filled list are returned oldest hour first, reversing
            // the descending query order.
            return list?.OrderBy(x => x.AnalyticsDay).ToList() ?? new List<VisitAnalyticsApiDayHourGroup>();
        }
    }
}
