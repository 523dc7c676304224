/*
 * Builds and reads per-hour visit statistics: each hour's row holds page views, distinct client
 * IPs and distinct client IDs, counted from VisitAnalyticsPageList rows in that hour.
 * InsertOrUpdateDay and InsertOrUpdateHour compute rows through GetHourGroupModel and store them
 * with VisitAnalyticsPageDayHourGroupServices.Excel. Every successful write or delete then clears
 * the cached entries under the Command prefix. The readers GetAllListByDay and GetAllListByLast24
 * always return hour slots even when rows are missing. In that case they also hand a recompute of
 * the affected days to TaskHelper.Run, so missing rows are filled in for later calls rather than
 * for the current one.
 */
using Lanravia.DAL;
using Lanravia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Lanravia.BLL
{
    public class VisitAnalyticsPageDayHourGroupManager
    {
        /// <summary>
        /// Cache key prefix and ResultModel tag; RemoveCache clears entries that start with this
        /// value plus an underscore.
        /// </summary>
        private static string Command = "VisitAnalyticsPageDayHourGroup";

        /// <summary>
        /// 移除缓存
        /// </summary>
        public static void RemoveCache()
        {
            CacheHelper.RemoveStart(Command + "_");
        }

        #region 扩展属性业务方法

        /// <summary>
        /// 每小时分组
        /// </summary>
        public static IList<int> HourGroupList
        {
            get
            {
                // A new list of 0..23 is built on each read, so callers may change it without
                // affecting other callers.
                return Enumerable.Range(0, 24).ToList();
            }
        }

        #endregion 扩展属性业务方法

        /// <summary>
        /// 插入或更新某一天的数据
        /// </summary>
        /// <param name="currentDay"></param>
        /// <returns></returns>
        public static ResultModel InsertOrUpdateDay(DateTime currentDay)
        {
            var rm = new ResultModel(Command);
            #region 逻辑判定
            // Only the date part is compared, so any time later today is still accepted; a later
            // day fails with code 1000.
            if (currentDay.Date > TimeHelper.Now.Date)
            {
                rm.Set(false, 1000, "该日期超过了当前日期！");
                return rm;
            }
            #endregion
            currentDay = currentDay.Date;
            IList<VisitAnalyticsPageDayHourGroup> list;
            // For today only hours up to the current one are built, e.g. at 14:30 hours 0–14 give
            // 15 rows; a past day gets all 24.
            if (currentDay.Date == TimeHelper.Now.Date)
            {
                //只统计当前小时小于等于now.Hour的GetHourGroupModel
                list = HourGroupList.Where(x => x <= TimeHelper.Now.Hour).Select(x => GetHourGroupModel(currentDay, x)).ToList();
            }
            else
            {
                list = HourGroupList.Select(x => GetHourGroupModel(currentDay, x)).ToList();
            }
            // The whole day's rows go to the store in one Excel call, and the cache is cleared
            // only when that call reports success.
            if (VisitAnalyticsPageDayHourGroupServices.Excel(list))
            {
                RemoveCache();
                rm.Set(true, 1002, "操作成功！");
            }
            else
            {
                rm.Set(false, 1003, "操作失败！");
            }
            return rm;
        }

        /// <summary>
        /// 更新指定时间段的数据
        /// </summary>
        /// <param name="hourTime">指定时间</param>
        /// <returns></returns>
        public static ResultModel InsertOrUpdateHour(DateTime hourTime)
        {
            var rm = new ResultModel(Command);
            // Recomputes the single hour that contains hourTime, e.g. 09:45 refreshes the
            // 09:00–10:00 row.
            if (VisitAnalyticsPageDayHourGroupServices.Excel(new List<VisitAnalyticsPageDayHourGroup> { GetHourGroupModel(hourTime.Date, hourTime.Hour) }))
            {
                RemoveCache();
                rm.Set(true, 1002, "操作成功！");
            }
            else
            {
                rm.Set(false, 1003, "操作失败！");
            }
            return rm;
        }

        /// <summary>
        /// 获取某个时间小时的数据
        /// </summary>
        /// <param name="date">时间</param>
        /// <param name="hour">0<=hour<=23</param>
        /// <returns></returns>
        public static VisitAnalyticsPageDayHourGroup GetHourGroupModel(DateTime date, int hour)
        {
            #region 大小调整
            // Out-of-range hours are clamped rather than rejected: -3 becomes 0 and 25 becomes 23.
            if (hour < 0)
            {
                hour = 0;
            }
            else if (hour > 23)
            {
                hour = 23;
            }
            #endregion

            var currentDay = date.Date;
            // The window is half-open [hour start, next hour start); for hour 23 the upper bound
            // is the next day's midnight.
            var minDay = currentDay.Date.AddHours(hour);
            var maxDay = currentDay.AddHours(hour + 1);

            var model = new VisitAnalyticsPageDayHourGroup();
            // AnalyticsDay holds the start of the hour, not midnight; the readers below match rows
            // on this exact value.
            model.AnalyticsDay = minDay;
            model.PageViews = VisitAnalyticsPageListManager.GetCount(m => m.AddTime >= minDay && m.AddTime < maxDay);
            model.IPViews = VisitAnalyticsPageListManager.GetDistinctCount(m => m.ClientIP, m => m.AddTime >= minDay && m.AddTime < maxDay);
            model.ClientIdViews = VisitAnalyticsPageListManager.GetDistinctCount(m => m.ClientId, m => m.AddTime >= minDay && m.AddTime < maxDay);
            model.AddTime = TimeHelper.Now;
            return model;
        }

        /// <summary>
        /// 根据主键id删除
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns></returns>
        public static ResultModel DeletebyId(long id)
        {
            ResultModel rm = new ResultModel(Command);
            #region 逻辑验证
            // A missing row counts as success (code 3001), so deleting the same id twice does not
            // report a failure.
            if (GetModelbyId(id) == null)
            {
                rm.Set(true, 3001, "操作成功！该数据已删除！", 0);
                return rm;
            }
            #endregion 逻辑验证
            if (VisitAnalyticsPageDayHourGroupServices.DeletebyId(id))
            {
                RemoveCache();
                rm.Set(true, 3002, "操作成功！");
            }
            else
            {
                rm.Set(false, 3003, "操作失败！");
            }
            return rm;
        }

        /// <summary>
        /// 根据主键ID批量删除
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        public static ResultModel DeleteList(IList<long> idlist)
        {
            var rm = new ResultModel(Command);
            #region 逻辑验证

            if (idlist == null || idlist.Count == 0)
            {
                rm.Set(false, 3000, "请选择要删除的信息！");
                return rm;
            }
            // This check only requires that at least one listed id exists; the full idlist is then
            // passed to DeleteList.
            var list = GetAllList(0, li => idlist.Contains(li.ID));
            if (list == null || list.Count == 0)
            {
                rm.Set(false, 3000, "请选择要删除的信息！");
                return rm;
            }

            #endregion 逻辑验证
            if (VisitAnalyticsPageDayHourGroupServices.DeleteList(idlist))
            {
                RemoveCache();
                rm.Set(true, 3004, "操作成功！");
            }
            else
            {
                rm.Set(false, 3005, "操作失败！");
            }
            return rm;
        }

        /// <summary>
        /// 根据主键id返回实体
        /// </summary>
        /// <param name="ID">主键</param>
        /// <returns></returns>
        public static VisitAnalyticsPageDayHourGroup GetModelbyId(long ID)
        {
            return VisitAnalyticsPageDayHourGroupServices.GetModelbyId(ID);
        }

        /// <summary>
        /// 根据日期返回实体
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public static VisitAnalyticsPageDayHourGroup GetModelbyDate(DateTime day)
        {
            day = day.Date;
            // Matches AnalyticsDay exactly at midnight, which is the hour-0 row; with isDesc at
            // its default of false, the lowest ID is returned.
            var list = GetAllList(1, model => model.AnalyticsDay == day, model => model.ID);
            if (list != null && list.Count > 0)
                return list[0];
            return null;
        }

        /// <summary>
        /// 根据条件返回分页列表
        /// </summary>
        /// <param name="pageSize">每页显示多少条数据</param>
        /// <param name="pageIndex">当前为第几页</param>
        /// <param name="doCount">返回符合查询条件的总记录数</param>
        /// <param name="linqOrder">linq排序表达式</param>
        /// <param name="isDesc">是否降序</param>
        /// <param name="linqWhere">linq查询表达式</param>
        /// <returns>当前实体类列表</returns>
        public static IList<VisitAnalyticsPageDayHourGroup> GetAllList(int pageSize, int pageIndex, out long doCount, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayHourGroup, object>> linqOrder = null, bool isDesc = false, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayHourGroup, bool>> linqWhere = null)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsPageDayHourGroup>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, isDesc, linqWhere);
        }

        /// <summary>
        /// 根据条件返回分页列表
        /// </summary>
        /// <param name="pageSize">每页显示多少条数据</param>
        /// <param name="pageIndex">当前为第几页</param>
        /// <param name="doCount">返回符合查询条件的总记录数</param>
        /// <param name="linqOrder">linq排序表达式</param>
        /// <param name="linqWhere">linq查询表达式</param>
        /// <returns>当前实体类列表</returns>
        public static IList<VisitAnalyticsPageDayHourGroup> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayHourGroup, object>>, bool> linqOrder, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayHourGroup, bool>> linqWhere = null)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsPageDayHourGroup>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);
        }

        /// <summary>
        /// 根据条件返回列表
        /// </summary>
        /// <param name="count">需要返回列表的行数,0返回全部</param>
        /// <param name="linqWhere">linq查询表达式</param>
        /// <param name="linqOrder">linq排序表达式</param>
        /// <param name="isDesc">是否降序</param>
        /// <returns>当前实体类列表</returns>
        public static IList<VisitAnalyticsPageDayHourGroup> GetAllList(int count = 0, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayHourGroup, bool>> linqWhere = null, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayHourGroup, object>> linqOrder = null, bool isDesc = false)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsPageDayHourGroup>.GetAllList(count, linqWhere, linqOrder, isDesc);
        }

        /// <summary>
        /// 根据条件返回列表
        /// </summary>
        /// <param name="count">需要返回列表的行数,0返回全部</param>
        /// <param name="linqWhere">linq查询表达式</param>
        /// <param name="linqOrder">linq排序表达式</param>
        /// <returns>当前实体类列表</returns>
        public static IList<VisitAnalyticsPageDayHourGroup> GetAllList(int count, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayHourGroup, bool>> linqWhere, Dictionary<System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayHourGroup, object>>, bool> linqOrder)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsPageDayHourGroup>.GetAllList(count, linqWhere, linqOrder);
        }

        /// <summary>
        /// 根据条件返回符合条件的总记录数
        /// </summary>
        /// <param name="linqWhere">linq查询表达式</param>
        /// <returns>条件记录总数</returns>
        public static long GetCount(System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayHourGroup, bool>> linqWhere = null)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsPageDayHourGroup>.GetCount(linqWhere);
        }

        /// <summary>
        /// 按日查询一天内的每小时聚合信息 每天必须要有24条记录，如果没有，则置为0
        /// </summary>
        /// <param name="day">年月日,时分秒会自动设置为0所以传值的时候可以任意设定1970-01-01 00:00:00</param>
        /// <returns>返回的是一个一维数组</returns>
        public static IList<VisitAnalyticsPageDayHourGroup> GetAllListByDay(DateTime day)
        {
            // Future days return an empty list, not 24 placeholder slots.
            if (day.Date > TimeHelper.Now.Date)
            {
                return new List<VisitAnalyticsPageDayHourGroup>();
            }
            var minDay = day.Date;
            var maxDay = minDay.AddDays(1);
            // Loads every row whose hour start falls on the given day, ordered by AnalyticsDay.
            var list = GetAllList(0, m => m.AnalyticsDay >= minDay && m.AnalyticsDay < maxDay, m => m.AnalyticsDay);
            if (list != null)
            {
                // For today, a complete set means Hour+1 rows, e.g. 11 rows at 10:20. Any other
                // count falls through to the 24-row check.
                if (day.Date == TimeHelper.Now.Date)
                {
                    //只统计当前小时小于等于now.Hour的GetHourGroupModel
                    if (list.Count == TimeHelper.Now.Hour + 1)
                        return list;
                }
                if (list.Count == 24)
                    return list;
            }
            // Reached when rows are missing or the list is null. The recompute goes to
            // TaskHelper.Run and its result is not used, so this call still returns the rows found
            // now.
            TaskHelper.Run(
                () =>
                {
                    //如果有缺失的数据，应该定时重新计算一下
                    InsertOrUpdateDay(minDay);
                });
            if (list == null)
                list = new List<VisitAnalyticsPageDayHourGroup>();
            // Always returns 24 slots in hour order. Hours without a stored row get a new model
            // with only AnalyticsDay set; for today this includes hours that have not happened
            // yet.
            return HourGroupList.Select(x =>
            {
                var model = list.FirstOrDefault(m => m.AnalyticsDay == minDay.AddHours(x));
                if (model == null)
                {
                    model = new VisitAnalyticsPageDayHourGroup();
                    model.AnalyticsDay = minDay.AddHours(x);
                }
                return model;
            }).ToList();
        }

        /// <summary>
        /// 查询最近24小时的访问聚合信息
        /// </summary>
        /// <returns></returns>
        public static IList<VisitAnalyticsPageDayHourGroup> GetAllListByLast24()
        {
            var now = TimeHelper.Now;
            // The lower bound is exclusive and includes minutes: at 14:20, rows from yesterday
            // 15:00 onward match, but yesterday 14:00 does not.
            var minDay = now.AddHours(-24);
            var currentDay = TimeHelper.Now;
            // Takes at most 24 rows, newest first; they are re-sorted ascending on return.
            var list = GetAllList(24, m => m.AnalyticsDay > minDay, m => m.AnalyticsDay, true);

            // With fewer than 24 rows, yesterday and today are recomputed through TaskHelper.Run.
            // Both days are needed because the 24-hour window can span midnight.
            if (list == null || list.Count < 24)
            {
                TaskHelper.Run(
                    () =>
                    {
                        //如果有缺失的数据，应该定时重新计算一下
                        InsertOrUpdateDay(TimeHelper.Now.AddDays(-1));
                        InsertOrUpdateDay(TimeHelper.Now);
                    });
                if (list == null || !list.Any())
                {
                    currentDay = TimeHelper.Now.Date;
                    // Slots run from the start of the current hour back 23 hours, e.g. at 14:20
                    // from 14:00 today back to 15:00 yesterday.
                    var currentHour = currentDay.AddHours(TimeHelper.Now.Hour);
                    // When no rows exist, all 24 slots are new models with only AnalyticsDay set.
                    list = Enumerable.Range(0, 24).Select(x => new VisitAnalyticsPageDayHourGroup()
                    {
                        AnalyticsDay = currentHour.AddHours(0 - x),
                    }).ToList();
                }
                else
                {
                    currentDay = TimeHelper.Now.Date;
                    var currentHour = currentDay.AddHours(TimeHelper.Now.Hour);
                    list = Enumerable.Range(0, 24).Select(x =>
                    {
                        // Keeps a stored row when its hour start matches the slot exactly;
                        // otherwise a placeholder is made for that hour.
                        var m = list.FirstOrDefault(item =>
                        item.AnalyticsDay == currentHour.AddHours(0 - x));
                        if (m == null)
                        {

                            m = new VisitAnalyticsPageDayHourGroup();
                            m.AnalyticsDay = currentHour.AddHours(0 - x);
                        }
                        return m;
                    }).ToList();

                }
            }
            // Results are returned oldest first. A full 24-row result skips the padding above and
            // is only re-sorted here.
            return list?.OrderBy(x => x.AnalyticsDay).ToList() ?? new List<VisitAnalyticsPageDayHourGroup>();
        }
    }
}
