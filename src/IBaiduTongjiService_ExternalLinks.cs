/*
 * Turns a raw external-links statistics result, whose metric values sit in positional arrays, into
 * a model with one named-property item per source link plus two summary rows. ConvertData looks up
 * each metric's column position once from the result's field list through GetStringIndex. It then
 * reuses those positions for every list row, the page summary and the overall summary. Row labels
 * come from the first element of items and row values from the second, matched by position. A null
 * result yields a model with zero counts and a non-null empty list and summaries.
 */
using Lanravia;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;


namespace Lanravia
{
    public abstract partial class IBaiduTongjiService
    {
        protected static BaiduTongjiResponse.ReturnExternalLinksModel ConvertData(BaiduTongjiResponse.GetExternalLinksResultModel result)
        {
            // Defaults are built before the null check, so callers get non-null pageSum, sum and
            // list even when result is null or lacks those sections.
            BaiduTongjiResponse.ReturnExternalLinksModel returnModel = new BaiduTongjiResponse.ReturnExternalLinksModel()
            {
                total = 0,
                offset = 0,
                pageSum = new BaiduTongjiResponse.ReturnExternalLinksResultItemModel(),
                sum = new BaiduTongjiResponse.ReturnExternalLinksResultItemModel(),
                list = new List<BaiduTongjiResponse.ReturnExternalLinksResultItemModel>()
            };

            if (result != null)
            {
                returnModel.total = result.total;
                returnModel.offset = result.offset;


                // The same offset of -1 goes to every lookup, while the last argument runs from 0
                // to 11 in the order the metrics are listed.
                var fieldOffset = -1;
                // These indexes are computed once and shared by the list rows, pageSum and sum, so
                // all three read a given metric from the same column.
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

                // Labels come from items[0] and values from items[1], so the list is filled only
                // when items has more than one element. A null items also skips this block,
                // because a lifted null compared with 1 is false.
                if (result.items?.Count > 1)
                {
                    var i = 0;
                    // The counter i tracks the position within items[0], so that the value row
                    // taken from items[1] is the one at the same position.
                    foreach (var item in result.items?.FirstOrDefault())
                    {
                        // The item is read dynamically, and its first element is expected to
                        // expose name and domainId. Appending "" turns a missing element or a null
                        // member into an empty string.
                        dynamic itemFirst = item?.FirstOrDefault();
                        var itemModel = new BaiduTongjiResponse.ReturnExternalLinksResultItemModel()
                        {
                            source_link_title = itemFirst?.name + "",
                            source_link_domainId = itemFirst?.domainId + "",
                        };

                        // ElementAtOrDefault returns null past the end. For example, with 3 label
                        // entries and 2 value rows, the third item keeps only its title and
                        // domainId, and its metrics are never assigned.
                        var dataList = result.items?.ElementAtOrDefault(1)?.ElementAtOrDefault(i);
                        if (dataList != null)
                        {
                            // Any column index outside the row, including a negative one, yields
                            // null, which + "" turns into an empty string. Non-null values are
                            // converted to their string form.
                            itemModel.pv_count = dataList.ElementAtOrDefault(pv_countIndex) + "";
                            itemModel.pv_ratio = dataList.ElementAtOrDefault(pv_ratioIndex) + "";
                            itemModel.visit_count = dataList.ElementAtOrDefault(visit_countIndex) + "";
                            itemModel.visitor_count = dataList.ElementAtOrDefault(visitor_countIndex) + "";
                            itemModel.new_visitor_count = dataList.ElementAtOrDefault(new_visitor_countIndex) + "";
                            itemModel.new_visitor_ratio = dataList.ElementAtOrDefault(new_visitor_ratioIndex) + "";
                            itemModel.ip_count = dataList.ElementAtOrDefault(ip_countIndex) + "";
                            itemModel.bounce_ratio = dataList.ElementAtOrDefault(bounce_ratioIndex) + "";
                            itemModel.avg_visit_time = dataList.ElementAtOrDefault(avg_visit_timeIndex) + "";
                            itemModel.avg_visit_pages = dataList.ElementAtOrDefault(avg_visit_pagesIndex) + "";
                            itemModel.trans_count = dataList.ElementAtOrDefault(trans_countIndex) + "";
                            itemModel.trans_ratio = dataList.ElementAtOrDefault(trans_ratioIndex) + "";
                        }

                        // The item is added even when no value row matched, so the list has one
                        // entry per label entry in items[0].
                        returnModel.list.Add(itemModel);
                        i++;

                    }
                }

                if (result.pageSum != null)
                {
                    // Fixed label text goes into both identity fields as soon as result.pageSum is
                    // non-null, even when its first row turns out to be null.
                    returnModel.pageSum.source_link_title = "当前汇总";
                    returnModel.pageSum.source_link_domainId = "当前汇总";
                    var pageSumData = result.pageSum?.FirstOrDefault();
                    if (pageSumData != null)
                    {
                        // Here ?? "" replaces only null, and any other value is assigned as it is,
                        // unlike the string concatenation used for list rows.
                        returnModel.pageSum.pv_count = pageSumData.ElementAtOrDefault(pv_countIndex) ?? "";
                        returnModel.pageSum.pv_ratio = pageSumData.ElementAtOrDefault(pv_ratioIndex) ?? "";
                        returnModel.pageSum.visit_count = pageSumData.ElementAtOrDefault(visit_countIndex) ?? "";
                        returnModel.pageSum.visitor_count = pageSumData.ElementAtOrDefault(visitor_countIndex) ?? "";
                        returnModel.pageSum.new_visitor_count = pageSumData.ElementAtOrDefault(new_visitor_countIndex) ?? "";
                        returnModel.pageSum.new_visitor_ratio = pageSumData.ElementAtOrDefault(new_visitor_ratioIndex) ?? "";
                        returnModel.pageSum.ip_count = pageSumData.ElementAtOrDefault(ip_countIndex) ?? "";
                        returnModel.pageSum.bounce_ratio = pageSumData.ElementAtOrDefault(bounce_ratioIndex) ?? "";
                        returnModel.pageSum.avg_visit_time = pageSumData.ElementAtOrDefault(avg_visit_timeIndex) ?? "";
                        returnModel.pageSum.avg_visit_pages = pageSumData.ElementAtOrDefault(avg_visit_pagesIndex) ?? "";
                        returnModel.pageSum.trans_count = pageSumData.ElementAtOrDefault(trans_countIndex) ?? "";
                        returnModel.pageSum.trans_ratio = pageSumData.ElementAtOrDefault(trans_ratioIndex) ?? "";
                    }
                }

                if (result.sum != null)
                {
                    // Same handling as pageSum but for the overall total, with its own label text;
                    // only the first row of result.sum is read.
                    returnModel.sum.source_link_title = "汇总";
                    returnModel.sum.source_link_domainId = "汇总";
                    var sumData = result.sum?.FirstOrDefault();
                    if (sumData != null)
                    {
                        returnModel.sum.pv_count = sumData.ElementAtOrDefault(pv_countIndex) ?? "";
                        returnModel.sum.pv_ratio = sumData.ElementAtOrDefault(pv_ratioIndex) ?? "";
                        returnModel.sum.visit_count = sumData.ElementAtOrDefault(visit_countIndex) ?? "";
                        returnModel.sum.visitor_count = sumData.ElementAtOrDefault(visitor_countIndex) ?? "";
                        returnModel.sum.new_visitor_count = sumData.ElementAtOrDefault(new_visitor_countIndex) ?? "";
                        returnModel.sum.new_visitor_ratio = sumData.ElementAtOrDefault(new_visitor_ratioIndex) ?? "";
                        returnModel.sum.ip_count = sumData.ElementAtOrDefault(ip_countIndex) ?? "";
                        returnModel.sum.bounce_ratio = sumData.ElementAtOrDefault(bounce_ratioIndex) ?? "";
                        returnModel.sum.avg_visit_time = sumData.ElementAtOrDefault(avg_visit_timeIndex) ?? "";
                        returnModel.sum.avg_visit_pages = sumData.ElementAtOrDefault(avg_visit_pagesIndex) ?? "";
                        returnModel.sum.trans_count = sumData.ElementAtOrDefault(trans_countIndex) ?? "";
                        returnModel.sum.trans_ratio = sumData.ElementAtOrDefault(trans_ratioIndex) ?? "";
                    }
                }
            }


            return returnModel;
        }
    }
}
