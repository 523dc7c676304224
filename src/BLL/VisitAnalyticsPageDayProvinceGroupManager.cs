/*
 * Keeps one row per day per region group, where the row counts the distinct client IPs among that
 * day's VisitAnalyticsPageList rows with that ProvinceGroup. GetCountryGroup maps country names
 * onto the same group labels that ProvinceGroupList uses for regions outside the mainland. The two
 * InsertOrUpdate overloads compute rows through GetProvinceGroupModel: either all groups for one
 * date, or one group for today. They store the rows with
 * VisitAnalyticsPageDayProvinceGroupServices.Excel and clear cached entries under the Command
 * prefix on success. GetAllListByDay returns stored rows when there are any. If there are none, it
 * starts a recompute through TaskHelper.Run and returns placeholder rows for every group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Lanravia.Models;
using Lanravia.DAL;
using System.Data;
using System.Data.SqlClient;

namespace Lanravia.BLL
{
    public class VisitAnalyticsPageDayProvinceGroupManager
    {
        /// <summary>
        /// Cache key prefix and ResultModel tag; RemoveCache clears entries starting with this
        /// value plus an underscore.
        /// </summary>
        private static string Command = "VisitAnalyticsPageDayProvinceGroup";

        /// <summary>
        /// 移除缓存
        /// </summary>
        public static void RemoveCache()
        {
            CacheHelper.RemoveStart(Command + "_");
        }

        #region 扩展属性业务方法

        /// <summary>
        /// 获取国家的统一分组
        /// </summary>
        /// <param name="country"></param>
        /// <returns></returns>
        public static string GetCountryGroup(string country)
        {
            // Matching is exact and case-sensitive: "China" and "china" map to the mainland group,
            // but "CHINA" does not. Unknown names fall through to "海外", and so does null, because
            // a string switch sends null to the default branch.
            switch (country)
            {
                case "中国":
                    return "中国大陆";
                case "china":
                    return "中国大陆";
                case "China":
                    return "中国大陆";
                case "中華人民共和國":
                    return "中国大陆";
                case "香港":
                    return "香港";
                case "澳门":
                    return "澳门";
                case "台湾":
                    return "台湾";
                default:
                    return "海外";
            }
        }



        /// <summary>
        /// 国内高等省份的分组集合
        /// </summary>
        public static IList<string> ProvinceGroupList
        {
            get
            {
                // A new 35-entry list is built on every read. Besides mainland provinces it
                // includes "香港", "澳门", "台湾" and "海外", the labels GetCountryGroup returns. It does
                // not include "中国大陆", so no row is computed for that label.
                return new List<string>()
                {
                    "安徽",
                    "澳门",
                    "北京",
                    "福建",
                    "甘肃",
                    "广东",
                    "广西",
                    "贵州",
                    "海南",
                    "河北",
                    "河南",
                    "黑龙江",
                    "湖北",
                    "湖南",
                    "吉林",
                    "江苏",
                    "江西",
                    "辽宁",
                    "内蒙古",
                    "宁夏",
                    "青海",
                    "山东",
                    "山西",
                    "陕西",
                    "上海",
                    "四川",
                    "台湾",
                    "天津",
                    "西藏",
                    "香港",
                    "新疆",
                    "云南",
                    "浙江",
                    "重庆",
                    "海外"
                };
            }
        }
        #endregion 扩展属性业务方法


        /// <summary>
        /// 插入或更新某一天的数据
        /// </summary>
        /// <param name="currentDay"></param>
        /// <returns></returns>
        public static ResultModel InsertOrUpdate(DateTime currentDay)
        {
            var rm = new ResultModel(Command);
            currentDay = currentDay.Date;
            // Computes one row per group for the given date (35 rows). The rows are written in a
            // single Excel call, and the cache is cleared only when that call succeeds.
            var list = ProvinceGroupList.Select(x => GetProvinceGroupModel(currentDay, x)).ToList();
            if (VisitAnalyticsPageDayProvinceGroupServices.Excel(list))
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
        /// 插入或更新某一省份分组的数据  一般情况是在hourgroup触发，所以直接以now为时间参数
        /// </summary>
        /// <param name="provinceGroup">省份分组</param>
        /// <returns></returns>
        public static ResultModel InsertOrUpdate(string provinceGroup)
        {
            var rm = new ResultModel(Command);
            // The date always comes from TimeHelper.Now, so this overload only refreshes today's
            // row for the given group.
            if (VisitAnalyticsPageDayProvinceGroupServices.Excel(new List<VisitAnalyticsPageDayProvinceGroup>() { GetProvinceGroupModel(TimeHelper.Now, provinceGroup) }))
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
        /// 获取某个时间某个分组的聚合数据
        /// </summary>
        /// <param name="date"></param>
        /// <param name="provinceGroup"></param>
        /// <returns></returns>
        public static VisitAnalyticsPageDayProvinceGroup GetProvinceGroupModel(
            DateTime date, string provinceGroup)
        {


            var currentDay = date.Date;
            // The window is the whole day, [midnight, next midnight), matched against AddTime of
            // the page-list rows.
            var minDay = currentDay.Date;
            var maxDay = currentDay.AddDays(1);

            var model = new VisitAnalyticsPageDayProvinceGroup();
            model.AnalyticsDay = currentDay;
            model.ProvinceGroup = provinceGroup;

            // Only IPViews is filled: it is the count of distinct ClientIP values among rows whose
            // ProvinceGroup equals the argument exactly. The other count fields keep their
            // defaults.
            model.IPViews = MySystemData.MySystemDataServiceBase<VisitAnalyticsPageList>.GetDistinctCount(m => m.ClientIP,
                m => m.ProvinceGroup == provinceGroup && m.AddTime >= minDay && m.AddTime < maxDay);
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
            // A missing row is reported as success (code 3001), so repeated deletes of one id do
            // not fail.
            if (GetModelbyId(id) == null)
            {
                rm.Set(true, 3001, "操作成功！该数据已删除！", 0);
                return rm;
            }
            #endregion 逻辑验证
            if (VisitAnalyticsPageDayProvinceGroupServices.DeletebyId(id))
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
            // Validation only requires that one or more listed ids exist; the caller's whole
            // idlist is then passed to DeleteList.
            var list = GetAllList(0, li => idlist.Contains(li.ID));
            if (list == null || list.Count == 0)
            {
                rm.Set(false, 3000, "请选择要删除的信息！");
                return rm;
            }

            #endregion 逻辑验证
            if (VisitAnalyticsPageDayProvinceGroupServices.DeleteList(idlist))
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
        public static VisitAnalyticsPageDayProvinceGroup GetModelbyId(long ID)
        {
            return VisitAnalyticsPageDayProvinceGroupServices.GetModelbyId(ID);
        }

        /// <summary>
        /// 根据日期返回实体
        /// </summary>
        /// <param name="day"></param>
        /// <param name="provinceGroup"></param>
        /// <returns></returns>
        public static VisitAnalyticsPageDayProvinceGroup GetModelbyDate(DateTime day, string provinceGroup)
        {
            day = day.Date;
            // Needs both the exact midnight date and an exact group match; with isDesc at its
            // default of false, the lowest ID comes first.
            var list = GetAllList(1, model => model.AnalyticsDay == day && model.ProvinceGroup == provinceGroup, model => model.ID);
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
        public static IList<VisitAnalyticsPageDayProvinceGroup> GetAllList(int pageSize, int pageIndex, out long doCount, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayProvinceGroup, object>> linqOrder = null, bool isDesc = false, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayProvinceGroup, bool>> linqWhere = null)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsPageDayProvinceGroup>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, isDesc, linqWhere);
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
        public static IList<VisitAnalyticsPageDayProvinceGroup> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayProvinceGroup, object>>, bool> linqOrder, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayProvinceGroup, bool>> linqWhere = null)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsPageDayProvinceGroup>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);
        }

        /// <summary>
        /// 根据条件返回列表
        /// </summary>
        /// <param name="count">需要返回列表的行数,0返回全部</param>
        /// <param name="linqWhere">linq查询表达式</param>
        /// <param name="linqOrder">linq排序表达式</param>
        /// <param name="isDesc">是否降序</param>
        /// <returns>当前实体类列表</returns>
        public static IList<VisitAnalyticsPageDayProvinceGroup> GetAllList(int count = 0, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayProvinceGroup, bool>> linqWhere = null, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayProvinceGroup, object>> linqOrder = null, bool isDesc = false)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsPageDayProvinceGroup>.GetAllList(count, linqWhere, linqOrder, isDesc);
        }

        /// <summary>
        /// 根据条件返回列表
        /// </summary>
        /// <param name="count">需要返回列表的行数,0返回全部</param>
        /// <param name="linqWhere">linq查询表达式</param>
        /// <param name="linqOrder">linq排序表达式</param>
        /// <returns>当前实体类列表</returns>
        public static IList<VisitAnalyticsPageDayProvinceGroup> GetAllList(int count, System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayProvinceGroup, bool>> linqWhere, Dictionary<System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayProvinceGroup, object>>, bool> linqOrder)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsPageDayProvinceGroup>.GetAllList(count, linqWhere, linqOrder);
        }

        /// <summary>
        /// 根据条件返回符合条件的总记录数
        /// </summary>
        /// <param name="linqWhere">linq查询表达式</param>
        /// <returns>条件记录总数</returns>
        public static long GetCount(System.Linq.Expressions.Expression<Func<VisitAnalyticsPageDayProvinceGroup, bool>> linqWhere = null)
        {
            return MySystemData.MySystemDataServiceBase<VisitAnalyticsPageDayProvinceGroup>.GetCount(linqWhere);
        }

        /// <summary>
        /// 根据日查询当天的各省份的访问聚合信息
        /// </summary>
        /// <param name="day">日期的年月日,时分秒会自动设置为0</param>
        /// <returns></returns>
        public static IList<VisitAnalyticsPageDayProvinceGroup> GetAllListByDay(DateTime day)
        {
            day = day.Date;
            // Loads all rows for that midnight date, ordered by ID, not by group name.
            var list = GetAllList(0, m => m.AnalyticsDay == day, m => m.ID);

            // A recompute is triggered only when no rows exist at all. A day with some groups
            // missing is returned as-is and is not refilled here.
            if (list == null || !list.Any())
            {
                //如果有缺失的数据，应该定时重新计算一下
                TaskHelper.Run(() => { InsertOrUpdate(day); });
                // Placeholders carry only the date and group name, one per entry of
                // ProvinceGroupList.
                return ProvinceGroupList.Select(x => new VisitAnalyticsPageDayProvinceGroup() { AnalyticsDay = day, ProvinceGroup = x }).ToList();
            }
            return list;
        }

        /// <summary>
        /// Carries a group label with a client IP count; marked serializable so it can be passed
        /// through serializers.
        /// </summary>
        [Serializable]
        public class VisitAnalyticsPageDayProvinceGroupResult
        {
            /// <summary>
            /// Initialised to an empty string, so it is not null unless a caller sets it to null.
            /// </summary>
            public string ProvinceGroups { get; set; } = string.Empty;

            public long ClientIPCount { get; set; }
        }

    }
}
