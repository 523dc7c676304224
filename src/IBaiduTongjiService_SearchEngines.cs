/*
 * Turns a raw search-engine traffic report from Baidu Tongji into a display model whose values are
 * all strings. ConvertData looks up each metric's column position once from the report's field
 * list. It then reuses those positions to read the per-engine rows, the current-page summary and
 * the overall summary. Engine descriptors and metric rows arrive as two parallel lists inside
 * items and are paired by position. Every value is concatenated with an empty string, so missing
 * entries become empty text rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Mvc;
using Newtonsoft.Json;

namespace Lanravia
{
    public abstract partial class IBaiduTongjiService
    {

        /// <summary>
        /// Builds the returned model in three passes over the same column positions: engine rows
        /// first, then the page summary, then the overall summary.
        /// </summary>
        protected static BaiduTongjiResponse.ReturnSearchEnginesModel ConvertData(
        BaiduTongjiResponse.GetSearchEnginesResultModel result)
        {
            // A null result still produces a non-null model with zero total and offset, an empty
            // list and blank summary rows, so callers get a usable object either way.
            var data = new BaiduTongjiResponse.ReturnSearchEnginesModel()
            {
                total = 0,
                offset = 0,
                pageSum = new BaiduTongjiResponse.ReturnSearchEnginesResultItemModel(),
                sum = new BaiduTongjiResponse.ReturnSearchEnginesResultItemModel(),
                list = new List<BaiduTongjiResponse.ReturnSearchEnginesResultItemModel>()
            };

            if (result != null)
            {
                data.total = result.total;
                data.offset = result.offset;
                // The same fieldOffset of -1 goes to every lookup. The trailing arguments run 0 to
                // 11 in the order the metrics are assigned below.
                var fieldOffset = -1;
                // Each returned position is reused for the engine rows and for both summaries, so
                // changing one lookup changes that metric in all three places.
                var iPVCount =
                    IBaiduTongjiService.GetStringIndex(
                        result.fields, fieldOffset, "pv_count", 0);
                var iPVRatio =
                    IBaiduTongjiService.GetStringIndex(
                        result.fields, fieldOffset, "pv_ratio",
                        1);
                var iVisitCount =
                    IBaiduTongjiService.GetStringIndex(
                        result.fields, fieldOffset, "visit_count",
                        2);
                var iVisitorCount =
                    IBaiduTongjiService.GetStringIndex(
                        result.fields, fieldOffset, "visitor_count",
                        3);
                var iNewVisitorCount =
                    IBaiduTongjiService.GetStringIndex(
                        result.fields, fieldOffset, "new_visitor_count",
                        4);
                var iNewVisitorRatio =
                    IBaiduTongjiService.GetStringIndex(
                        result.fields, fieldOffset, "new_visitor_ratio",
                        5);
                var iIPCount =
                    IBaiduTongjiService.GetStringIndex(
                        result.fields, fieldOffset, "ip_count",
                        6);
                var iBounceRatio =
                    IBaiduTongjiService.GetStringIndex(
                        result.fields, fieldOffset, "bounce_ratio",
                        7);
                var iAvgVisitTime =
                    IBaiduTongjiService.GetStringIndex(
                        result.fields, fieldOffset, "avg_visit_time",
                        8);
                var iAvgVisitPages =
                    IBaiduTongjiService.GetStringIndex(
                        result.fields, fieldOffset, "avg_visit_pages",
                        9);
                var iTransCount =
                    IBaiduTongjiService.GetStringIndex(
                        result.fields, fieldOffset, "trans_count",
                        10);
                var iTransRatio =
                    IBaiduTongjiService.GetStringIndex(
                        result.fields, fieldOffset, "trans_ratio",
                        11);
                // At least two elements are needed: items[0] holds the engine descriptors and
                // items[1] the matching metric rows. A null items gives a null comparison, which
                // counts as false, so the list stays empty.
                if (result.items?.Count > 1)
                {

                    // Counts engines in the order they appear in items[0], so the matching metric
                    // row in items[1] can be picked by the same position.
                    var i = 0;
                    foreach (var engineEntry in result.items.FirstOrDefault())
                    {
                        // Only the first element of each engine entry is read, through dynamic
                        // binding. A null entry leaves item null.
                        dynamic item = engineEntry != null
                            ? engineEntry.FirstOrDefault()
                            : null;
                        var model = new BaiduTongjiResponse.ReturnSearchEnginesResultItemModel();
                        // Concatenating with an empty string turns a null item or a null property
                        // into empty text, so a missing engine name gives "".
                        model.source_engine_title = item?.name + "";
                        model.source_engine_source = item?.source + "";
                        model.source_engine_url = item?.url + "";
                        model.source_engine_engineId = item?.engineId + "";
                        // ElementAtOrDefault guards both levels. For example, with three engines
                        // but only two metric rows, the third engine gets null here and its metric
                        // fields are left unassigned.
                        var items = result.items.ElementAtOrDefault(1)?.ElementAtOrDefault(i);
                        if (items != null)
                        {
                            // ElementAtOrDefault returns null for a negative or too-large
                            // position, which becomes "". For example, asking for position 12 in a
                            // 12-value row yields "" instead of throwing.
                            model.pv_count = items.ElementAtOrDefault(iPVCount) + "";
                            model.pv_ratio =
                                items.ElementAtOrDefault(iPVRatio) + "";
                            model.visit_count =
                                items.ElementAtOrDefault(iVisitCount) + "";
                            model.visitor_count =
                                items.ElementAtOrDefault(iVisitorCount) + "";
                            model.new_visitor_count =
                                items.ElementAtOrDefault(iNewVisitorCount) + "";
                            model.new_visitor_ratio =
                                items.ElementAtOrDefault(iNewVisitorRatio) + "";
                            model.ip_count =
                                items.ElementAtOrDefault(iIPCount) + "";
                            model.bounce_ratio =
                                items.ElementAtOrDefault(iBounceRatio) + "";
                            model.avg_visit_time =
                                items.ElementAtOrDefault(iAvgVisitTime) + "";
                            model.avg_visit_pages =
                                items.ElementAtOrDefault(iAvgVisitPages) + "";
                            model.trans_count =
                                items.ElementAtOrDefault(iTransCount) + "";
                            model.trans_ratio =
                                items.ElementAtOrDefault(iTransRatio) + "";
                        }
                        // Each engine is added even when it has no metric row, so the list always
                        // has one entry per element of items[0].
                        data.list.Add(model);
                        // Incremented after the add so the next engine lines up with the next
                        // metric row.
                        i++;
                    }
                }

                // The page summary gets fixed labels in the descriptor columns and a blank url, so
                // it can be shown as one more row beside the engines.
                if (result.pageSum != null)
                {
                    data.pageSum.source_engine_title = "当前汇总";
                    data.pageSum.source_engine_source = "当前汇总";
                    data.pageSum.source_engine_url = "";
                    data.pageSum.source_engine_engineId = "当前汇总";
                    // Only the first row of pageSum is read. An empty pageSum keeps the labels but
                    // leaves every metric unassigned.
                    var list = result.pageSum.FirstOrDefault();
                    if (list != null)
                    {
                        data.pageSum.pv_count =
                            list.ElementAtOrDefault(iPVCount) + "";
                        data.pageSum.pv_ratio =
                            list.ElementAtOrDefault(iPVRatio) + "";
                        data.pageSum.visit_count =
                            list.ElementAtOrDefault(iVisitCount) + "";
                        data.pageSum.visitor_count =
                            list.ElementAtOrDefault(iVisitorCount) + "";
                        data.pageSum.new_visitor_count =
                            list.ElementAtOrDefault(iNewVisitorCount) + "";
                        data.pageSum.new_visitor_ratio =
                            list.ElementAtOrDefault(iNewVisitorRatio) + "";
                        data.pageSum.ip_count =
                            list.ElementAtOrDefault(iIPCount) + "";
                        data.pageSum.bounce_ratio =
                            list.ElementAtOrDefault(iBounceRatio) + "";
                        data.pageSum.avg_visit_time =
                            list.ElementAtOrDefault(iAvgVisitTime) + "";
                        data.pageSum.avg_visit_pages =
                            list.ElementAtOrDefault(iAvgVisitPages) + "";
                        data.pageSum.trans_count =
                            list.ElementAtOrDefault(iTransCount) + "";
                        data.pageSum.trans_ratio =
                            list.ElementAtOrDefault(iTransRatio) + "";
                    }
                }

                // The overall summary follows the same steps as the page summary, with its own
                // fixed label.
                if (result.sum != null)
                {
                    data.sum.source_engine_title = "汇总";
                    data.sum.source_engine_source = "汇总";
                    data.sum.source_engine_url = "";
                    data.sum.source_engine_engineId = "汇总";
                    // As with pageSum, only the first row is used, and metrics are read through
                    // the same column positions as the engine rows.
                    var list = result.sum.FirstOrDefault();
                    if (list != null)
                    {
                        data.sum.pv_count =
                            list.ElementAtOrDefault(iPVCount) + "";
                        data.sum.pv_ratio =
                            list.ElementAtOrDefault(iPVRatio) + "";
                        data.sum.visit_count =
                            list.ElementAtOrDefault(iVisitCount) + "";
                        data.sum.visitor_count =
                            list.ElementAtOrDefault(iVisitorCount) + "";
                        data.sum.new_visitor_count =
                            list.ElementAtOrDefault(iNewVisitorCount) + "";
                        data.sum.new_visitor_ratio =
                            list.ElementAtOrDefault(iNewVisitorRatio) + "";
                        data.sum.ip_count =
                            list.ElementAtOrDefault(iIPCount) + "";
                        data.sum.bounce_ratio =
                            list.ElementAtOrDefault(iBounceRatio) + "";
                        data.sum.avg_visit_time =
                            list.ElementAtOrDefault(iAvgVisitTime) + "";
                        data.sum.avg_visit_pages =
                            list.ElementAtOrDefault(iAvgVisitPages) + "";
                        data.sum.trans_count =
                            list.ElementAtOrDefault(iTransCount) + "";
                        data.sum.trans_ratio =
                            list.ElementAtOrDefault(iTransRatio) + "";
                    }
                }
            }
            // The result is never null: if any part of the report is missing, the matching part of
            // the model keeps its default.
            return data;
        }
    }
}
