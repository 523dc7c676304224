/*
 * Records and maintains individual page-visit rows. Insert rejects null models and excluded URLs,
 * stamps the time, fills location fields from an IP lookup and normalizes the province name. It
 * then cuts text fields to their limits and stores the row. Each successful insert or delete
 * clears the cached entries under this class's key prefix. Rows are deleted by single ID, by ID
 * list, or through Clear in batches of up to 300 rows older than a given day. Reads go through
 * thin GetAllList, GetCount and distinct helpers that forward to MySystemDataServiceBase.
 */
using Lanravia;
using Lanravia.DAL;
using Lanravia.Models;
using Lanravia.MySystemData;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;

namespace Lanravia.BLL {
    /// <summary>
    /// 访问留档表 (业务逻辑基类)
    /// (系统自动生成)
    /// </summary>
    public class VisitAnalyticsPageListManager {
        #region 基本操作

        /// <summary>
        /// Key source for the cache. RemoveCache clears entries starting with Command + "_", and
        /// each ResultModel is tagged with this value.
        /// </summary>
        private static string Command = "VisitAnalyticsPageList";
        public static void RemoveCache() {
            CacheHelper.RemoveStart(Command + "_");
        }


        #region 插入数据
        /// <summary>
        /// 插入访问留档数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static ResultModel Insert(VisitAnalyticsPageList model) {
            // Result codes used here: 1000 for a null model, 1001 for an excluded URL, 1002 when
            // the row is stored, and 1003 when the store fails.
            ResultModel rm = new ResultModel(Command, 0);
            if (model == null) {
                rm.Set(false, 1000, "获取信息失败！");
                return rm;
            }
            // Checked before any lookup or trimming, on the raw PageUrl, so an excluded URL
            // triggers no IP query.
            if (VisitAnalyticsConfigManager.IsRefuseToRecord(model.PageUrl)) {
                rm.Set(false, 1001, "该类型文件访问被排除记录！");
                return rm;
            }
            model.AddTime = TimeHelper.Now;
            QueryIPAddressResult ipData =  IPAddressHelper.GetAddressDataFromIP(model.ClientIP);
            // If the lookup returns null, each location field falls back to an empty string
            // instead of throwing.
            model.ISP = ipData?.Isp??"";
            model.Country = ipData?.Country ?? "";
            // The CountryGroup and ProvinceGroup values set here are replaced further down, by
            // GetCountryGroup and by the branch on "海外".
            model.CountryGroup = ipData?.Country ?? "";
            model.Province = ipData?.Region ?? "";
            model.ProvinceGroup = ipData?.Region ?? "";
            model.City = ipData?.City ?? "";
            // Each text field goes through GetLength2 with its own limit. The limits are 100 for
            // ClientId and ISP, 128 for ClientIP, 50 for the location, system and browser fields,
            // 200 for PageUrl, and 5000 for Url, RefererUrl and UserAgent.
            model.ClientId = StringHelper.GetLength2(model.ClientId ?? "", 100);
            model.ClientIP = StringHelper.GetLength2(model.ClientIP ?? "", 128);
            model.ISP = StringHelper.GetLength2(model.ISP ?? "", 100);
            model.Country = StringHelper.GetLength2(model.Country ?? "", 50);
            model.Province = StringHelper.GetLength2(model.Province ?? "", 50);
            // Grouping uses the already shortened Country, and its result decides whether the
            // province is normalized.
            model.CountryGroup = VisitAnalyticsPageDayProvinceGroupManager.GetCountryGroup(model.Country);
            // All overseas visits share the province group "海外", and Province keeps its unstripped
            // value.
            if (model.CountryGroup == "海外") {
                model.ProvinceGroup = "海外";
            } else {
                // Suffixes are stripped in this order, and the longer ones must come before the
                // bare 自治区. For example, "广西壮族自治区" matches 壮族自治区 and becomes "广西". "新疆维吾尔自治区" does
                // not match 维吾尔族自治区 but matches 维吾尔自治区, becoming "新疆". If 自治区 came first, "广西壮族"
                // would be left.
                model.Province = StringHelper.TrimEnd(model.Province, "省");
                model.Province = StringHelper.TrimEnd(model.Province, "市");
                model.Province = StringHelper.TrimEnd(model.Province, "回族自治区");
                model.Province = StringHelper.TrimEnd(model.Province, "壮族自治区");
                model.Province = StringHelper.TrimEnd(model.Province, "维吾尔族自治区");
                model.Province = StringHelper.TrimEnd(model.Province, "维吾尔自治区");
                model.Province = StringHelper.TrimEnd(model.Province, "特别行政区");
                model.Province = StringHelper.TrimEnd(model.Province, "自治区");
                // ProvinceGroup takes the stripped province, so "北京市" and "北京" land in the same
                // group.
                model.ProvinceGroup = model.Province;
            }
            model.City = StringHelper.GetLength2(model.City ?? "", 50);
            model.OperatingSystem = StringHelper.GetLength2(model.OperatingSystem ?? "", 50);
            model.OperatingSystemVersion = StringHelper.GetLength2(model.OperatingSystemVersion ?? "", 50);
            model.Browser = StringHelper.GetLength2(model.Browser ?? "", 50);
            model.BrowserVersion = StringHelper.GetLength2(model.BrowserVersion ?? "", 50);
            model.PageUrl = StringHelper.GetLength2(model.PageUrl ?? "", 200);
            model.Url = StringHelper.GetLength2(model.Url ?? "", 5000);
            model.RefererUrl = StringHelper.GetLength2(model.RefererUrl ?? "", 5000);
            model.RenderDuration = model.RenderDuration;
            model.UserAgent = StringHelper.GetLength2(model.UserAgent ?? "", 5000);
            // The service returns the new ID, and a value of 0 or less is treated as failure.
            model.ID = VisitAnalyticsPageListServices.Insert(model);
            if (model.ID > 0) {
                // Cache entries are cleared only after a successful insert, and the model, now
                // carrying its ID, is returned in the result.
                RemoveCache();
                rm.Set(true, 1002, "操作成功！", model);
            } else {
                rm.Set(false, 1003, "操作失败！");
            }
            return rm;
        }
        #endregion



        #region 方法体

        #region 删除数据


        /// <summary>
        /// 根据ID删除 访问留档数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static ResultModel DeletebyId(long id) {
            ResultModel rm = new ResultModel(Command, 0);
            // A missing row counts as success with code 3001, so deleting the same ID twice does
            // not report an error.
            if (GetModelbyId(id) == null) { rm.Set(true, 3001, "操作成功！该数据已删除！", 0); return rm; }
            // Otherwise the result is 3002 on success or 3003 when the service delete fails, and
            // the cache is cleared only on success.
            if (VisitAnalyticsPageListServices.DeletebyId(id)) {
                RemoveCache();
                rm.Set(true, 3002, "操作成功！");
            } else {
                rm.Set(false, 3003, "操作失败！");
            }
            return rm;
        }
        public static ResultModel DeleteList(IList<long> idlist) {
            ResultModel rm = new ResultModel(Command, 0);
            // A null or empty list, and a list matching no stored rows, both return 3000 without
            // touching storage.
            if (idlist == null || idlist.Count == 0) {
                rm.Set(false, 3000, "请选择要删除的信息！");
                return rm;
            }
            // Count 0 is passed together with a Contains filter on the given IDs, loading the
            // matching rows before the delete.
            var list = GetAllList(0, li => idlist.Contains(li.ID));
            if(list == null || list.Count == 0) {
                rm.Set(false, 3000, "请选择要删除的信息！");
                return rm;
            }
            // The delete receives the caller's full idlist. It returns 3004 on success and 3005 on
            // failure.
            if (VisitAnalyticsPageListServices.DeleteList(idlist)) {
                RemoveCache();
                List<string> provinces = new List<string>();
                foreach (var item in list) {
                    if (!provinces.Contains(item.ProvinceGroup)) {
                        provinces.Add(item.ProvinceGroup);
                    }
                }
                rm.Set(true, 3004, "操作成功！");
            } else {
                rm.Set(false, 3005, "操作失败！");
            }
            return rm;
        }





        /// <summary>
        /// 删除指定日期之前的留档数据(每次最多300条)，返回删除数量
        /// </summary>
        /// <param name="currentDay">当天</param>
        /// <returns></returns>
        public static long Clear(DateTime currentDay) {
            // Loads at most 300 rows with AddTime before currentDay, in no set order, and deletes
            // them by ID. More old rows need further calls.
            var list = GetAllList(300, li => li.AddTime < currentDay);
            if (list != null && list.Count > 0) {
                if (VisitAnalyticsPageListServices.DeleteList(list.Select(m => m.ID).ToList())) {
                    RemoveCache();
                    // Returns the number deleted, for example 300 for a full batch, so repeating
                    // the call until it returns 0 empties everything older than the day.
                    return list.Count;
                } else {
                    // -1 marks a failed delete. It is distinct from 0, which means no row older
                    // than currentDay was found.
                    return -1;
                }
            }
            return 0;
        }
        #endregion


        #region 获取数据
        /// <summary>
        /// 根据ID获取 访问留档数据
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static VisitAnalyticsPageList GetModelbyId(long ID) {
            // DeletebyId relies on a null result here to detect a row that is already gone.
            return VisitAnalyticsPageListServices.GetModelbyId(ID);
        }


        /// <summary>
        /// 根据IP获取 访问留档数据
        /// </summary>
        /// <param name="clientIP"></param>
        /// <returns></returns>
        public static VisitAnalyticsPageList GetModelbyIpAddress(string clientIP) {
            // Takes one row matching the IP, ordered by ID with isDesc left at false, so the
            // lowest ID wins. Returns null when no row matches.
            var list = GetAllList(1, model => model.ClientIP == clientIP, model => model.ID);
            if (list != null && list.Count > 0) {
                return list[0];
            }
            return null;
        }


        #region GetAllList
        /// <summary>
        /// 得到当前类型所有 访问留档数据
        /// </summary>
        /// <returns></returns>
        public static IList<VisitAnalyticsPageList> GetAllList(int pageSize, int pageIndex, out long doCount, Expression<Func<VisitAnalyticsPageList, object>> linqOrder = null, bool isDesc = false, Expression<Func<VisitAnalyticsPageList, bool>> linqWhere = null) {
            // Paged form that forwards pageSize, pageIndex, the out doCount and a single order key
            // with its direction to MySystemDataServiceBase.
            return MySystemDataServiceBase<VisitAnalyticsPageList>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, isDesc, linqWhere);
        }
        /// <summary>
        /// 得到当前类型所有 访问留档数据
        /// </summary>
        /// <returns></returns>
        public static IList<VisitAnalyticsPageList> GetAllList(int pageSize, int pageIndex, out long doCount, Dictionary<Expression<Func<VisitAnalyticsPageList, object>>, bool> linqOrder, Expression<Func<VisitAnalyticsPageList, bool>> linqWhere = null) {
            // Same paging, but with several order keys, each mapped to its own bool flag.
            return MySystemDataServiceBase<VisitAnalyticsPageList>.GetAllList(pageSize, pageIndex, out doCount, linqOrder, linqWhere);
        }
        /// <summary>
        /// 得到当前类型所有 访问留档数据
        /// </summary>
        /// <returns></returns>
        public static IList<VisitAnalyticsPageList> GetAllList(int count = 0,
            Expression<Func<VisitAnalyticsPageList, bool>> linqWhere = null,
            Expression<Func<VisitAnalyticsPageList, object>> linqOrder = null, bool isDesc = false) {
            // Unpaged form taking a row limit; DeleteList calls it with 0 and Clear with 300.
            return MySystemDataServiceBase<VisitAnalyticsPageList>.GetAllList(count, linqWhere, linqOrder, isDesc);
        }
        /// <summary>
        /// 得到当前类型所有 访问留档数据
        /// </summary>
        /// <returns></returns>
        public static IList<VisitAnalyticsPageList> GetAllList(int count, Expression<Func<VisitAnalyticsPageList, bool>> linqWhere, Dictionary<Expression<Func<VisitAnalyticsPageList, object>>, bool> linqOrder) {
            return MySystemDataServiceBase<VisitAnalyticsPageList>.GetAllList(count, linqWhere, linqOrder);
        }
        #endregion



        #region GetCount
        /// <summary>
        /// 获取当前类型数据数量
        /// </summary>
        /// <param name="linqWhere"></param>
        /// <returns></returns>
        public static long GetCount(Expression<Func<VisitAnalyticsPageList, bool>> linqWhere = null) {
            // Counts rows matching linqWhere, forwarding a null filter as it is.
            return MySystemDataServiceBase<VisitAnalyticsPageList>.GetCount(linqWhere);
        }
        #endregion


        #region 通用方法
        /// <summary>
        /// 获取不重复的记录信息集合
        /// </summary>
        /// <returns></returns>
        public static IList<TSelect> GetDistinctEntity<TKey, TSelect>(Expression<Func<VisitAnalyticsPageList, TKey>> distinctKeySelector, Expression<Func<VisitAnalyticsPageList, bool>> linqWhere, Expression<Func<IGrouping<TKey, VisitAnalyticsPageList>, TSelect>> linqSelect) {
            // Groups the matching rows by distinctKeySelector, and the service projects each group
            // through linqSelect.
            return MySystemDataServiceBase<VisitAnalyticsPageList>.GetDistinctEntity(distinctKeySelector, linqWhere, linqSelect);
        }
        /// <summary>
        /// 得到当前类型所有 访问留档数据 实体的数量
        /// </summary>
        /// <returns></returns>
        public static long GetDistinctCount<TKey>(Expression<Func<VisitAnalyticsPageList, TKey>> distinctKeySelector, Expression<Func<VisitAnalyticsPageList, bool>> linqWhere = null) {
            return MySystemDataServiceBase<VisitAnalyticsPageList>.GetDistinctCount(distinctKeySelector, linqWhere);
        }
        #endregion


        #endregion


        #endregion


        #endregion
    }
}
