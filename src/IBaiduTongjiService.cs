/*
 * Declares an abstract client for site statistics reports, with one abstract method per report
 * kind and protected static helpers that turn raw grid-shaped responses into flat return models.
 * In the trend and region converters, the first element of items holds one label row per entry and
 * the second element holds the metric row at the same index. The converters find metric columns in
 * fields by name through GetStringIndex. The source converter runs four sections through one
 * shared helper, each with its own title column. Missing cells come out as empty strings rather
 * than null.
 */
using Lanravia.Enum;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanravia
{
    public abstract partial class IBaiduTongjiService
    {
        /// <summary>
        /// 设置Token更新方式
        /// </summary>
        /// <param name="configUpdate"></param>
        public abstract void SetBaiduConfigUpdateCallback(BaiduTongjiHelper.UpdateBaiduConfig configUpdate);
        /// <summary>
        /// 获取Token
        /// </summary>
        public abstract string GetAccessToken();
        /// <summary>
        /// 获取概况（站点列表）
        /// </summary>
        public abstract List<BaiduTongjiResponse.GetSiteListModel> GetSiteList();
        /// <summary>
        /// 获取概况（趋势数据）
        /// </summary>
        public abstract List<BaiduTongjiResponse.ReturnOverviewModel> GetSiteOverviewTrend(DateTime startDate, DateTime endDate);
        /// <summary>
        /// 获取概况（地域视角）
        /// </summary>
        public abstract List<BaiduTongjiResponse.ReturnLocationOverviewModel> GetSiteOverviewRegion(DateTime startDate, DateTime endDate);
        /// <summary>
        /// 获取概况（来访分析）
        /// </summary>
        public abstract BaiduTongjiResponse.ReturnOverviewSourceModel GetSiteOverviewSource(DateTime startDate, DateTime endDate);
        /// <summary>
        /// 获取实时访客
        /// http://tongji.baidu.com/api/overview/getRealtimeVisitor?site_id=8x&type=1
        /// </summary>
        public abstract BaiduTongjiResponse.ReturnLatestVisitorsModel GetRealTimeVisitors();
        /// <summary>
        /// 获取所有来源
        /// </summary>
        public abstract BaiduTongjiResponse.ReturnAllSourcesModel GetAllSources(DateTime startDate, DateTime endDate);
        /// <summary>
        /// 获取受访页面
        /// </summary>
        public abstract BaiduTongjiResponse.ReturnVisitedPagesModel GetVisitedPages(DateTime startDate, DateTime endDate);
        /// <summary>
        /// 获取受访入口页面
        /// </summary>
        public abstract BaiduTongjiResponse.ReturnEntryPagesModel GetEntryPages(DateTime startDate, DateTime endDate);
        /// <summary>
        /// 获取受访域名
        /// </summary>
        public abstract BaiduTongjiResponse.ReturnVisitedDomainsModel GetVisitedDomains(DateTime startDate, DateTime endDate);
        /// <summary>
        /// 获取地域分布（省/市）
        /// </summary>
        public abstract BaiduTongjiResponse.ReturnRegionByProvinceModel GetRegionByProvince(DateTime startDate, DateTime endDate);
        /// <summary>
        /// 获取地域分布（国家）
        /// </summary>
        public abstract BaiduTongjiResponse.ReturnRegionByCountryModel GetRegionByCountry(DateTime startDate, DateTime endDate);
        /// <summary>
        /// 获取搜索词
        /// </summary>
        public abstract BaiduTongjiResponse.ReturnSearchKeywordsModel GetSearchKeywords(DateTime startDate, DateTime endDate);
        /// <summary>
        /// 获取趋势分析
        /// </summary>
        public abstract BaiduTongjiResponse.ReturnTrendAnalysisModel GetTrendAnalysis(DateTime startDate, DateTime endDate, BaiduTongjiTrendTimeGran gran);
        /// <summary>
        /// 获取搜索引擎
        /// </summary>
        public abstract BaiduTongjiResponse.ReturnSearchEnginesModel GetSearchEngines(DateTime startDate, DateTime endDate);
        /// <summary>
        /// 获取外部链接
        /// </summary>
        public abstract BaiduTongjiResponse.ReturnExternalLinksModel GetExternalLinks(DateTime startDate, DateTime endDate);

        #region 根据语法树进行返回

        /// <summary>
        /// Pairs label row n of items[0], whose first cell is parsed as the date, with metric row n
        /// of items[1]. For example, with three date rows and two metric rows, the third date is
        /// dropped because the check 2 &gt; 2 fails.
        /// </summary>
        protected static List<BaiduTongjiResponse.ReturnOverviewModel> ConvertData(BaiduTongjiResponse.GetOverviewModel result)
        {
            List<BaiduTongjiResponse.ReturnOverviewModel> list = new List<BaiduTongjiResponse.ReturnOverviewModel>();
            // 确认是否存在数据【强制不处理NULL】
            var dateRows = result?.items?.FirstOrDefault();
            // A null result, null items or empty items leaves dateRows null, so an empty list is
            // returned.
            if (dateRows != null)
            {
                int rowIndex = 0;
                // This is null when items has only one element, and then the per-row check below
                // skips every date.
                var summaryList = result.items.ElementAtOrDefault(1);

                // The same offset goes to all six lookups; the final numbers are the positions
                // passed alongside each name.
                int fieldOffset = -1;
                int i_pvCount = GetStringIndex(result.fields, fieldOffset, "pv_count", 0);
                int i_visitorCount = GetStringIndex(result.fields, fieldOffset, "visitor_count", 1);
                int i_ipCount = GetStringIndex(result.fields, fieldOffset, "ip_count", 2);
                int i_bounceRatio = GetStringIndex(result.fields, fieldOffset, "bounce_ratio", 3);
                int i_avgVisitTime = GetStringIndex(result.fields, fieldOffset, "avg_visit_time", 4);
                int i_transCount = GetStringIndex(result.fields, fieldOffset, "trans_count", 5);

                foreach (var dateRow in dateRows)
                {
                    // The lifted comparisons are false when either side is null, so a null date
                    // row or a missing metric list skips the row instead of throwing.
                    if (dateRow?.Count > 0 && summaryList?.Count > rowIndex)
                    {
                        var summary = summaryList[rowIndex];
                        // Convert.ToDateTime throws a FormatException on text it cannot parse, and
                        // a null first cell yields DateTime.MinValue.
                        list.Add(new BaiduTongjiResponse.ReturnOverviewModel()
                        {
                            Date = Convert.ToDateTime(dateRow.FirstOrDefault()),
                            pv_count = summary.ElementAtOrDefault(i_pvCount) ?? "",
                            visitor_count = summary.ElementAtOrDefault(i_visitorCount) ?? "",
                            ip_count = summary.ElementAtOrDefault(i_ipCount) ?? "",
                            bounce_ratio = summary.ElementAtOrDefault(i_bounceRatio) ?? "",
                            avg_visit_time = summary.ElementAtOrDefault(i_avgVisitTime) ?? "",
                            trans_count = summary.ElementAtOrDefault(i_transCount) ?? ""
                        });
                    }
                    // The counter moves on even for skipped rows, so a date always reads the
                    // metric row at its own index.
                    rowIndex++;
                }
            }
            return list;
        }
        /// <summary>
        /// Uses the same two-list layout as the trend overload, but the first cell of each label
        /// row is kept as the district title text instead of being parsed.
        /// </summary>
        protected static List<BaiduTongjiResponse.ReturnLocationOverviewModel> ConvertData(BaiduTongjiResponse.GetLocationOverviewModel result)
        {
            List<BaiduTongjiResponse.ReturnLocationOverviewModel> list = new List<BaiduTongjiResponse.ReturnLocationOverviewModel>();
            // 确认是否存在数据【强制不处理NULL】
            var titleRows = result?.items?.FirstOrDefault();
            // Null or empty input returns an empty list.
            if (titleRows != null)
            {
                int rowIndex = 0;
                int fieldOffset = -1;
                int i_pvCount = GetStringIndex(result.fields, fieldOffset, "pv_count", 0);
                int i_ratio = GetStringIndex(result.fields, fieldOffset, "ratio", 1);
                var summaryList = result.items.ElementAtOrDefault(1);

                foreach (var titleRow in titleRows)
                {
                    // Skipped rows still advance rowIndex below, keeping titles and metric rows
                    // aligned.
                    if (titleRow?.Count > 0 && summaryList?.Count > rowIndex)
                    {
                        var summary = summaryList[rowIndex];

                        list.Add(new BaiduTongjiResponse.ReturnLocationOverviewModel()
                        {
                            simple_district_title = titleRow.FirstOrDefault(),
                            pv_count = summary.ElementAtOrDefault(i_pvCount) ?? "",
                            ratio = summary.ElementAtOrDefault(i_ratio) ?? ""
                        });
                    }
                    rowIndex++;
                }
            }
            return list;
        }
        /// <summary>
        /// When result is null, the newly constructed model is returned with none of its members
        /// assigned here.
        /// </summary>
        protected static BaiduTongjiResponse.ReturnOverviewSourceModel ConvertData(BaiduTongjiResponse.GetOverviewSourceResultModel result)
        {
            var retModel = new BaiduTongjiResponse.ReturnOverviewSourceModel();

            if (result != null)
            {
                // Every section goes through the same helper; only the name of its title column
                // differs.
                retModel.sourceSite = ConvertOverviewSourceData(result.sourceSite, "simple_link_title");

                retModel.word = ConvertOverviewSourceData(result.word, "simple_searchword_title");

                retModel.landingPage = ConvertOverviewSourceData(result.landingPage, "simple_landingpage_title");

                retModel.visitPage = ConvertOverviewSourceData(result.visitPage, "simple_visitpage_title");

                // The visit-type part is assigned as is, with no conversion.
                retModel.visitType = result.visitType;
            }
            return retModel;
        }
        /// <summary>
        /// Unlike the paired overloads, each element of items is already a complete row, so every
        /// row yields exactly one output item and none is skipped.
        /// </summary>
        protected static List<BaiduTongjiResponse.ReturnOverviewSourceItemModel> ConvertOverviewSourceData(BaiduTongjiResponse.GetOverviewSourceModel dataSource, string titleFields)
        {
            List<BaiduTongjiResponse.ReturnOverviewSourceItemModel> list = new List<BaiduTongjiResponse.ReturnOverviewSourceItemModel>();
            // A null dataSource or null items gives an empty list.
            if (dataSource?.items != null)
            {
                int fieldOffset = 0;
                // The offset is 0 here, where the other ConvertData overloads pass -1: these rows
                // carry the title column too, so a field found by name keeps its own position.
                int i_pageTitle = GetStringIndex(dataSource.fields, fieldOffset, titleFields, 0);
                int i_pagePv_count = GetStringIndex(dataSource.fields, fieldOffset, "pv_count", 1);
                // 新增了归因支持
                i_pagePv_count = GetStringIndex(dataSource.fields, fieldOffset, "cost_count", i_pagePv_count);
                int i_pageRatio = GetStringIndex(dataSource.fields, fieldOffset, "ratio", 2);

                foreach (var model in dataSource.items)
                {
                    // Cells missing from a short row are filled with empty strings, as in the
                    // other converters.
                    list.Add(new BaiduTongjiResponse.ReturnOverviewSourceItemModel()
                    {
                        title = model.ElementAtOrDefault(i_pageTitle) ?? "",
                        pv_count = model.ElementAtOrDefault(i_pagePv_count) ?? "",
                        ratio = model.ElementAtOrDefault(i_pageRatio) ?? ""
                    });
                }
            }
            return list;
        }


        #endregion


    }
}
