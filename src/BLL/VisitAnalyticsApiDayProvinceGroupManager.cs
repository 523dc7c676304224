/*
 * Builds one daily row per region label, counting distinct ClientIP values from
 * MySystemDataServiceBase<VisitAnalyticsApiList> for records whose ProvinceGroup equals that label
 * and whose AddTime falls on the day. InsertOrUpdate computes these rows for all of
 * ProvinceGroupList or for one label today, passes them to
 * VisitAnalyticsApiDayProvinceGroupServices.Excel and clears the cache prefix when that returns
 * true. GetAllListByDay reads a day's stored rows. If none exist it starts a recompute through
 * TaskHelper.Run and returns placeholder rows, one per label, with no counts set. GetCountryGroup
 * maps a country string to a coarse group label.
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
    public class VisitAnalyticsApiDayProvinceGroupManager
    {
        /// <summary>
        /// Key prefix shared by ResultModel and RemoveCache; cache entries are dropped after each
        /// write that succeeds.
        /// </summary>
        private static string Command = "VisitAnalyticsApiDayProvinceGroup";
        //删除缓存
        public static void RemoveCache() { CacheHelper.RemoveStart(Command + "_"); }

        /// <summary>
        /// 地区分类
        /// </summary>
        [Serializable]
        public class VisitAnalyticsApiDayProvinceGroupResult
        {
            /// <summary>
            /// 客户端Ip数量
            /// </summary>
            public long ClientIPCount { get; set; }
            /// <summary>
            /// 相关的地区，可以是拼接，格式为取出的分类 + "," + 对应的分类下的几个地区，用逗号连接，如：安徽,合肥： 表示安徽这个分类下的合肥这个地区
            /// </summary>
            public string ProvinceGroups { get; set; } = string.Empty;
        }


        /// <summary>
        /// 获取国内国外的统计规则
        /// </summary>
        /// <param name="country"></param>
        /// <returns></returns>
        public static string GetCountryGroup(string country)
        {
            // Matching is exact and case-sensitive: "China" and "china" both map to 中国大陆, but
            // "CHINA", a null value or any other spelling falls through to 海外.
            switch (country)
            {
                case "中国": return "中国大陆";
                case "china": return "中国大陆";
                case "China": return "中国大陆";
                case "中華人民共和國": return "中国大陆";
                case "香港": return "香港";
                case "澳门": return "澳门";
                case "台湾": return "台湾";
                default: return "海外";
            }
        }

        /// <summary>
        /// 默认的地区配置
        /// </summary>
        public static IList<string> ProvinceGroupList => new List<string>()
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

        /// <summary>
        /// 按日期新增或更新
        /// </summary>
        /// <param name="currentDay"></param>
        /// <returns></returns>
        public static ResultModel InsertOrUpdate(DateTime currentDay)
        {
            ResultModel resultModel = new ResultModel(Command);
            // Only the date is kept; unlike the hour manager there is no check against a future
            // date, so a future day just gets 35 rows counted over a window with no records yet.
            currentDay = currentDay.Date;
            // One row is computed per label, 35 in total, before the single Excel call; if that
            // call fails nothing is cleared and code 1003 is returned.
            if (VisitAnalyticsApiDayProvinceGroupServices.Excel(ProvinceGroupList.Select(x => GetProvinceGroupModel(currentDay, x)).ToList()))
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
        /// 按地区新增或更新当天数据
        /// </summary>
        /// <param name="provinceGroup"></param>
        /// <returns></returns>
        public static ResultModel InsertOrUpdate(string provinceGroup)
        {
            ResultModel resultModel = new ResultModel(Command);
            // Always targets today because TimeHelper.Now is passed and then truncated to its date
            // inside GetProvinceGroupModel; the label is not checked against ProvinceGroupList.
            if (VisitAnalyticsApiDayProvinceGroupServices.Excel(new List<VisitAnalyticsApiDayProvinceGroup>() { GetProvinceGroupModel(TimeHelper.Now, provinceGroup) }))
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
        /// Counts one label over one whole day: the window runs from midnight up to, but not
        /// including, the next midnight, and IPViews is the number of distinct ClientIP values
        /// among records whose own ProvinceGroup equals the argument. AnalyticsDay is stored as the
        /// midnight value so later reads can match it exactly, and AddTime records when the count
        /// was taken.
        /// </summary>
        public static VisitAnalyticsApiDayProvinceGroup GetProvinceGroupModel(DateTime date, string provinceGroup)
        {
            var day = date.Date;
            DateTime minDay = day;
            DateTime maxDay = day.AddDays(1);
            VisitAnalyticsApiDayProvinceGroup model = new VisitAnalyticsApiDayProvinceGroup()
            {
                AnalyticsDay = day,
                ProvinceGroup = provinceGroup,
                AddTime = TimeHelper.Now
            };
            model.IPViews = MySystemDataServiceBase<VisitAnalyticsApiList>.GetDistinctCount(m => m.ClientIP, m => m.ProvinceGroup == provinceGroup && m.AddTime >= minDay && m.AddTime < maxDay);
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
            // An id that no longer exists is reported as success with code 3001, so repeat deletes
            // do not fail.
            if (GetModelbyId(id) == null)
            {
                resultModel.Set(true, 3001, "操作成功！该数据已删除！", 0);
                return resultModel;
            }

            if (VisitAnalyticsApiDayProvinceGroupServices.DeletebyId(id))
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
            // A null or empty list is rejected with code 3000 before any database work.
            if (idlist == null || idlist.Count == 0)
            {
                resultModel.Set(false, 3000, "请选择要删除的信息！");
                return resultModel;
            }
            //先查询是否存在
            IList<VisitAnalyticsApiDayProvinceGroup> list = GetAllList(linqWhere: li => idlist.Contains(li.ID));
            // Fails with 3000 only when none of the ids exist; otherwise the full idlist,
            // including ids that were not found, is passed on.
            if (list == null || list.Count == 0)
            {
                resultModel.Set(false, 3000, "请选择要删除的信息！");
                return resultModel;
            }
            if (VisitAnalyticsApiDayProvinceGroupServices.DeleteList(idlist))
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
        public static VisitAnalyticsApiDayProvinceGroup GetModelbyId(long ID)
        {
            return VisitAnalyticsApiDayProvinceGroupServices.GetModelbyId(ID);
        }

        /// <summary>
        /// 根据日期来获取行对象
        /// </summary>
        /// <param name="day"></param>
        /// <param name="provinceGroup"></param>
        /// <returns></returns>
        public static VisitAnalyticsApiDayProvinceGroup GetModelbyDate(DateTime day, string provinceGroup)
        {
            day = day.Date;
            // Looks up the row for one day and one label; with duplicates the lowest ID is
            // returned, and null means no row has been written yet.
            var list = GetAllList(count: 1, linqWhere: model => model.AnalyticsDay == day && model.ProvinceGroup == provinceGroup, linqOrder: model => model.ID);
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
        public static IList<VisitAnalyticsApiDayProvinceGroup> GetAllList(int pageSize, int pageIndex, out long doCount, Expression<Func<VisitAnalyticsApiDayProvinceGroup, object>> linqOrder = null, bool isDesc = false, Expression<Func<VisitAnalyticsApiDayProvinceGroup, bool>> linqWhere = null)
        {
            return VisitAnalyticsApiDayProvinceGroupServices.GetAllList(pageSize, pageIndex, out doCount, linqOrder, isDesc, linqWhere);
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
        public static IList<VisitAnalyticsApiDayProvinceGroup> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<Expression<Func<VisitAnalyticsApiDayProvinceGroup, object>>, bool> linqOrder, Expression<Func<VisitAnalyticsApiDayProvinceGroup, bool>> linqWhere = null)
        {
            return VisitAnalyticsApiDayProvinceGroupServices.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);
        }

        /// <summary>
        /// 获取前N条记录
        /// </summary>
        /// <param name="count">是否大于0，默认则查全部</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <param name="linqOrder">排序字段</param>
        /// <param name="isDesc">是否倒排序</param>
        /// <returns></returns>
        public static IList<VisitAnalyticsApiDayProvinceGroup> GetAllList(int count = 0, Expression<Func<VisitAnalyticsApiDayProvinceGroup, bool>> linqWhere = null, Expression<Func<VisitAnalyticsApiDayProvinceGroup, object>> linqOrder = null, bool isDesc = false)
        {
            return VisitAnalyticsApiDayProvinceGroupServices.GetAllList(count, linqWhere, linqOrder, isDesc);
        }

        /// <summary>
        /// 获取前N条记录
        /// </summary>
        /// <param name="count">是否大于0，默认则查全部</param>
        /// <param name="linqWhere">筛选条件</param>
        /// <param name="linqOrder">排序字段</param>
        /// <returns></returns>
        public static IList<VisitAnalyticsApiDayProvinceGroup> GetAllList(int count, Expression<Func<VisitAnalyticsApiDayProvinceGroup, bool>> linqWhere, Dictionary<Expression<Func<VisitAnalyticsApiDayProvinceGroup, object>>, bool> linqOrder)
        {
            return VisitAnalyticsApiDayProvinceGroupServices.GetAllList(count, linqWhere, linqOrder);
        }

        /// <summary>
        /// 查询表的数据个数
        /// </summary>
        /// <param name="linqWhere"></param>
        /// <returns></returns>
        public static long GetCount(Expression<Func<VisitAnalyticsApiDayProvinceGroup, bool>> linqWhere = null)
        {
            return VisitAnalyticsApiDayProvinceGroupServices.GetCount(linqWhere);
        }

        /// <summary>
        /// 获取指定日期各地区的统计数据
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public static IList<VisitAnalyticsApiDayProvinceGroup> GetAllListByDay(DateTime day)
        {
            // Truncated because rows store AnalyticsDay as midnight and the filter below uses
            // equality.
            day = day.Date;
            IList<VisitAnalyticsApiDayProvinceGroup> list = GetAllList(linqWhere: m => m.AnalyticsDay == day, linqOrder: m => m.ID);
            //表示没有数据
            if (list == null || list.Any() == false)
            {
                // The recompute writes all labels for the day; its result is not waited for, so
                // this call returns placeholders.
                TaskHelper.Run(() => { InsertOrUpdate(day); });
                // Placeholders follow ProvinceGroupList order with IPViews left at its default, so
                // callers always get one entry per label for an empty day.
                return ProvinceGroupList.Select(x => new VisitAnalyticsApiDayProvinceGroup()
                {
                    AnalyticsDay = day.Date,
                    ProvinceGroup = x
                }).ToList();
            }
            // Stored rows come back in ID order, which need not match the ProvinceGroupList order
            // of the placeholders.
            return list;
        }
    }
}
