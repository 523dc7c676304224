/*
 * Converts a trend-analysis result into the flat ReturnTrendAnalysisModel. It looks up each of
 * sixteen metric names in the result's field list once. It then uses those column positions to
 * read every per-date row and both summary rows. Date titles come from the first item table and
 * metrics from the second, matched by row position. Values missing at a position become empty
 * strings, so every copied metric is text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;

namespace Lanravia
{
    public abstract partial class IBaiduTongjiService
    {
        #region 私有方法

        /// <summary>
        /// 数据转换
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        protected static BaiduTongjiResponse.ReturnTrendAnalysisModel ConvertData(BaiduTongjiResponse.GetTrendAnalysisResultModel result)
        {
            // The model is fully built before the null check, so a null result still returns zero
            // totals, two empty summary items and an empty list rather than null.
            var rs = new BaiduTongjiResponse.ReturnTrendAnalysisModel
            {
                total = 0,
                offset = 0,
                pageSum = new BaiduTongjiResponse.ReturnTrendAnalysisResultItemModel(),
                sum = new BaiduTongjiResponse.ReturnTrendAnalysisResultItemModel(),
                list = new List<BaiduTongjiResponse.ReturnTrendAnalysisResultItemModel>()
            };
            if (result != null)
            {
                // Paging counters are copied as they are, regardless of how many rows the item
                // tables actually hold.
                rs.total = result.total;
                rs.offset = result.offset;

                // 判断显示的字段索引
                const int fieldOffset = -1;
                // Each metric's column position is resolved from result.fields, with the offset -1
                // and a position from 0 to 15 passed alongside the name. The same sixteen
                // positions are reused for the list rows, pageSum and sum, so changing one here
                // shifts that metric in all three outputs.
                var pv_countIndex = GetStringIndex(result.fields, fieldOffset, "pv_count", 0);
                var pv_ratioIndex = GetStringIndex(result.fields, fieldOffset, "pv_ratio", 1);
                var visit_countIndex = GetStringIndex(result.fields, fieldOffset, "visit_count", 2);
                var visitor_countIndex = GetStringIndex(result.fields, fieldOffset, "visitor_count", 3);
                var new_visitor_countIndex = GetStringIndex(result.fields, fieldOffset, "new_visitor_count", 4);
                var new_visitor_ratioIndex = GetStringIndex(result.fields, fieldOffset, "new_visitor_ratio", 5);
                var ip_countIndex = GetStringIndex(result.fields, fieldOffset, "ip_count", 6);
                var bounce_ratioIndex = GetStringIndex(result.fields, fieldOffset, "bounce_ratio", 7);
                var avg_visit_timeIndex = GetStringIndex(result.fields, fieldOffset, "avg_visit_time", 8);
                var avg_visit_pagesIndex = GetStringIndex(result.fields, fieldOffset, "avg_visit_pages", 9);
                var trans_countIndex = GetStringIndex(result.fields, fieldOffset, "trans_count", 10);
                var trans_ratioIndex = GetStringIndex(result.fields, fieldOffset, "trans_ratio", 11);
                var avg_trans_costIndex = GetStringIndex(result.fields, fieldOffset, "avg_trans_cost", 12);
                var incomeIndex = GetStringIndex(result.fields, fieldOffset, "income", 13);
                var profitIndex = GetStringIndex(result.fields, fieldOffset, "profit", 14);
                var roiIndex = GetStringIndex(result.fields, fieldOffset, "roi", 15);

                // Both item tables are needed: items[0] holds one entry per date whose first
                // element is the title, and items[1] holds the metric row at the same position.
                // When items is null the comparison is false, so the list stays empty, as it does
                // with one table.
                if (result.items?.Count > 1)
                {
                    // 全部列表数据集
                    var j = 0;
                    // j walks items[1] in step with this loop, pairing the j-th date with the j-th
                    // metric row.
                    foreach (var item in result.items.FirstOrDefault())
                    {
                        var trendItem = new BaiduTongjiResponse.ReturnTrendAnalysisResultItemModel();
                        // Appending "" turns a null entry or a missing first element into an empty
                        // string.
                        trendItem.simple_date_title = (item?.FirstOrDefault() + "");

                        // A missing items[1], or one shorter than items[0], yields null here, and
                        // the date is still added with only its title. For example, three dates
                        // and two metric rows give three list entries, the last one without
                        // metrics.
                        var metricRow = result.items.ElementAtOrDefault(1)?.ElementAtOrDefault(j);
                        if (metricRow != null)
                        {
                            // ElementAtOrDefault returns null for a position past the row's end or
                            // below zero instead of throwing. Appending "" then turns that null
                            // into an empty string.
                            trendItem.pv_count = (metricRow.ElementAtOrDefault(pv_countIndex) + "");
                            trendItem.pv_ratio = (metricRow.ElementAtOrDefault(pv_ratioIndex) + "");
                            trendItem.visit_count = (metricRow.ElementAtOrDefault(visit_countIndex) + "");
                            trendItem.visitor_count = (metricRow.ElementAtOrDefault(visitor_countIndex) + "");
                            trendItem.new_visitor_count = (metricRow.ElementAtOrDefault(new_visitor_countIndex) + "");
                            trendItem.new_visitor_ratio = (metricRow.ElementAtOrDefault(new_visitor_ratioIndex) + "");
                            trendItem.ip_count = (metricRow.ElementAtOrDefault(ip_countIndex) + "");
                            trendItem.bounce_ratio = (metricRow.ElementAtOrDefault(bounce_ratioIndex) + "");
                            trendItem.avg_visit_time = (metricRow.ElementAtOrDefault(avg_visit_timeIndex) + "");
                            trendItem.avg_visit_pages = (metricRow.ElementAtOrDefault(avg_visit_pagesIndex) + "");
                            trendItem.trans_count = (metricRow.ElementAtOrDefault(trans_countIndex) + "");
                            trendItem.trans_ratio = (metricRow.ElementAtOrDefault(trans_ratioIndex) + "");
                            trendItem.avg_trans_cost = (metricRow.ElementAtOrDefault(avg_trans_costIndex) + "");
                            trendItem.income = (metricRow.ElementAtOrDefault(incomeIndex) + "");
                            trendItem.profit = (metricRow.ElementAtOrDefault(profitIndex) + "");
                            trendItem.roi = (metricRow.ElementAtOrDefault(roiIndex) + "");
                        }
                        // Entries are appended in the order of items[0], so the list keeps the
                        // date order the result supplied.
                        rs.list.Add(trendItem);
                        j++;
                    }
                }

                // 汇总
                if (result.pageSum != null)
                {
                    // The title is set whenever pageSum exists, even when it holds no row and the
                    // metrics stay unset.
                    rs.pageSum.simple_date_title = "当前汇总";

                    // Only the first pageSum row is read; any further rows are ignored.
                    var pageSum = result.pageSum.FirstOrDefault();
                    if (pageSum != null)
                    {
                        // ?? "" gives the same empty-string result for a missing position or a
                        // null value as the list rows get from appending "".
                        rs.pageSum.pv_count = (pageSum.ElementAtOrDefault(pv_countIndex) ?? "");
                        rs.pageSum.pv_ratio = (pageSum.ElementAtOrDefault(pv_ratioIndex) ?? "");
                        rs.pageSum.visit_count = (pageSum.ElementAtOrDefault(visit_countIndex) ?? "");
                        rs.pageSum.visitor_count = (pageSum.ElementAtOrDefault(visitor_countIndex) ?? "");
                        rs.pageSum.new_visitor_count = (pageSum.ElementAtOrDefault(new_visitor_countIndex) ?? "");
                        rs.pageSum.new_visitor_ratio = (pageSum.ElementAtOrDefault(new_visitor_ratioIndex) ?? "");
                        rs.pageSum.ip_count = (pageSum.ElementAtOrDefault(ip_countIndex) ?? "");
                        rs.pageSum.bounce_ratio = (pageSum.ElementAtOrDefault(bounce_ratioIndex) ?? "");
                        rs.pageSum.avg_visit_time = (pageSum.ElementAtOrDefault(avg_visit_timeIndex) ?? "");
                        rs.pageSum.avg_visit_pages = (pageSum.ElementAtOrDefault(avg_visit_pagesIndex) ?? "");
                        rs.pageSum.trans_count = (pageSum.ElementAtOrDefault(trans_countIndex) ?? "");
                        rs.pageSum.trans_ratio = (pageSum.ElementAtOrDefault(trans_ratioIndex) ?? "");
                        rs.pageSum.avg_trans_cost = (pageSum.ElementAtOrDefault(avg_trans_costIndex) ?? "");
                        rs.pageSum.income = (pageSum.ElementAtOrDefault(incomeIndex) ?? "");
                        rs.pageSum.profit = (pageSum.ElementAtOrDefault(profitIndex) ?? "");
                        rs.pageSum.roi = (pageSum.ElementAtOrDefault(roiIndex) ?? "");
                    }
                }

                if (result.sum != null)
                {
                    // sum mirrors pageSum with its own title. It is filled independently, so
                    // either summary can be present without the other.
                    rs.sum.simple_date_title = "汇总";

                    // As with pageSum, only the first row is read, at the same column positions
                    // resolved from result.fields.
                    var allSum = result.sum.FirstOrDefault();
                    if (allSum != null)
                    {
                        rs.sum.pv_count = (allSum.ElementAtOrDefault(pv_countIndex) ?? "");
                        rs.sum.pv_ratio = (allSum.ElementAtOrDefault(pv_ratioIndex) ?? "");
                        rs.sum.visit_count = (allSum.ElementAtOrDefault(visit_countIndex) ?? "");
                        rs.sum.visitor_count = (allSum.ElementAtOrDefault(visitor_countIndex) ?? "");
                        rs.sum.new_visitor_count = (allSum.ElementAtOrDefault(new_visitor_countIndex) ?? "");
                        rs.sum.new_visitor_ratio = (allSum.ElementAtOrDefault(new_visitor_ratioIndex) ?? "");
                        rs.sum.ip_count = (allSum.ElementAtOrDefault(ip_countIndex) ?? "");
                        rs.sum.bounce_ratio = (allSum.ElementAtOrDefault(bounce_ratioIndex) ?? "");
                        rs.sum.avg_visit_time = (allSum.ElementAtOrDefault(avg_visit_timeIndex) ?? "");
                        rs.sum.avg_visit_pages = (allSum.ElementAtOrDefault(avg_visit_pagesIndex) ?? "");
                        rs.sum.trans_count = (allSum.ElementAtOrDefault(trans_countIndex) ?? "");
                        rs.sum.trans_ratio = (allSum.ElementAtOrDefault(trans_ratioIndex) ?? "");
                        rs.sum.avg_trans_cost = (allSum.ElementAtOrDefault(avg_trans_costIndex) ?? "");
                        rs.sum.income = (allSum.ElementAtOrDefault(incomeIndex) ?? "");
                        rs.sum.profit = (allSum.ElementAtOrDefault(profitIndex) ?? "");
                        rs.sum.roi = (allSum.ElementAtOrDefault(roiIndex) ?? "");
                    }
                }
            }
            // rs is returned in every case, filled as far as the result allowed: totals, list and
            // summaries each depend only on their own part of the input.
            return rs;
        }

        #endregion
    }
}
