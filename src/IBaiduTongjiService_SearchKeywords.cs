/*
 * Flattens a search-keyword statistics result into one list of per-region rows plus two summary
 * rows, all as strings. ConvertData first resolves where each metric sits in the field list, then
 * reads two parallel tables: the first element of items holds one name-cell list per row, and the
 * second holds that row's metric values at the same position. The pageSum and sum rows are read
 * with the same column indexes and given fixed labels.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;

namespace Lanravia
{
    public abstract partial class IBaiduTongjiService
    {
        /// <summary>
        /// 统一转换数据源
        /// </summary>
        /// <returns></returns>
        protected static BaiduTongjiResponse.ReturnSearchKeywordsModel ConvertData(BaiduTongjiResponse.GetSearchKeywordsResultModel result)
        {
            // The result is built before the null check, so a null input still gets a non-null
            // model with total and offset 0, an empty list and two blank summary items.
            var datas = new BaiduTongjiResponse.ReturnSearchKeywordsModel { total = 0, offset = 0, pageSum = new BaiduTongjiResponse.ReturnSearchKeywordsResultItemModel(), sum = new BaiduTongjiResponse.ReturnSearchKeywordsResultItemModel(), list = new List<BaiduTongjiResponse.ReturnSearchKeywordsResultItemModel>() };
            if (result != null)
            {
                datas.total = result.total;
                datas.offset = result.offset;
                // The same -1 offset goes into every GetStringIndex call below, so all twelve
                // metric lookups are resolved in the same way.
                var fieldOffset = -1;
                // Each index is resolved once, here, and then reused for every item row and for
                // both summary rows. A change to the field names or positions therefore affects
                // all three outputs.
                var indexPv_count = GetStringIndex(result.fields, fieldOffset, "pv_count", 0);
                var indexPv_ratio = GetStringIndex(result.fields, fieldOffset, "pv_ratio", 1);
                var indexVisit_count = GetStringIndex(result.fields, fieldOffset, "visit_count", 2);
                var indexVisitor_count = GetStringIndex(result.fields, fieldOffset, "visitor_count", 3);
                var indexNew_visitor_count = GetStringIndex(result.fields, fieldOffset, "new_visitor_count", 4);
                var indexNew_visitor_ratio = GetStringIndex(result.fields, fieldOffset, "new_visitor_ratio", 5);
                var indexIp_count = GetStringIndex(result.fields, fieldOffset, "ip_count", 6);
                var indexBounce_ratio = GetStringIndex(result.fields, fieldOffset, "bounce_ratio", 7);
                var indexAvg_visit_time = GetStringIndex(result.fields, fieldOffset, "avg_visit_time", 8);
                var indexAvg_visit_pages = GetStringIndex(result.fields, fieldOffset, "avg_visit_pages", 9);
                var indexTrans_count = GetStringIndex(result.fields, fieldOffset, "trans_count", 10);
                var indexTrans_ratio = GetStringIndex(result.fields, fieldOffset, "trans_ratio", 11);
                // Rows are built only when items has at least two elements: index 0 is the name
                // side and index 1 is the values side. A null items list makes the comparison
                // false, so the list stays empty.
                if(result.items?.Count > 1)
                {
                    // rowIndex keeps each name entry paired with the value row at the same
                    // position in items[1].
                    var rowIndex = 0;
                    foreach (var items in result.items.FirstOrDefault())
                    {
                        // The first element of each name cell is read through dynamic, so name,
                        // gbkName, encodeName and keywordId are resolved at run time by member
                        // name.
                        dynamic item = items?.FirstOrDefault();
                        //给对象赋值
                        var returnItem = new BaiduTongjiResponse.ReturnSearchKeywordsResultItemModel();
                        // Concatenating with "" turns a null value, including one from a null
                        // item, into an empty string instead of null.
                        returnItem.visit_district_name = "" + item?.name + "";
                        returnItem.visit_district_gbkName = "" + item?.gbkName + "";
                        returnItem.visit_district_encodeName = "" + item?.encodeName + "";
                        returnItem.visit_district_keywordId = "" + item?.keywordId + "";
                        // ElementAtOrDefault returns null if items[1] has fewer rows than the name
                        // side. In that case the metric fields below are not assigned, but the row
                        // is still added.
                        var list = result.items.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex);
                        if (list != null)
                        {
                            // An index out of range, including a negative one, gives default
                            // instead of throwing. For example, if pv_count resolves to 0 and the
                            // row is [10, "5%", …], then pv_count becomes "10".
                            returnItem.pv_count = "" + list.ElementAtOrDefault(indexPv_count) + "";
                            returnItem.pv_ratio = "" + list.ElementAtOrDefault(indexPv_ratio) + "";
                            returnItem.visit_count = "" + list.ElementAtOrDefault(indexVisit_count) + "";
                            returnItem.visitor_count = "" + list.ElementAtOrDefault(indexVisitor_count) + "";
                            returnItem.new_visitor_count = "" + list.ElementAtOrDefault(indexNew_visitor_count) + "";
                            returnItem.new_visitor_ratio = "" + list.ElementAtOrDefault(indexNew_visitor_ratio) + "";
                            returnItem.ip_count = "" + list.ElementAtOrDefault(indexIp_count) + "";
                            returnItem.bounce_ratio = "" + list.ElementAtOrDefault(indexBounce_ratio) + "";
                            returnItem.avg_visit_time = "" + list.ElementAtOrDefault(indexAvg_visit_time) + "";
                            returnItem.avg_visit_pages = "" + list.ElementAtOrDefault(indexAvg_visit_pages) + "";
                            returnItem.trans_count = "" + list.ElementAtOrDefault(indexTrans_count) + "";
                            returnItem.trans_ratio = "" + list.ElementAtOrDefault(indexTrans_ratio) + "";
                        }
                        // One output row is added for each name entry, so the list length follows
                        // items[0] and not items[1].
                        datas.list.Add(returnItem);
                        rowIndex++;
                    }
                }
                // The labels are set whenever pageSum is non-null, even if it has no rows, in
                // which case the metric fields keep their defaults.
                if (result.pageSum != null)
                {
                    datas.pageSum.visit_district_name = "当前汇总";
                    datas.pageSum.visit_district_gbkName = "当前汇总";
                    datas.pageSum.visit_district_keywordId = "pageSearchKeywordsSum";
                    datas.pageSum.visit_district_encodeName = "当前汇总";
                    // Only the first pageSum row is used. Any further rows are ignored.
                    var sumRow = result.pageSum.FirstOrDefault();
                    if (sumRow != null)
                    {
                        // Here ?? "" replaces the concatenation used for item rows: a missing
                        // column becomes an empty string.
                        datas.pageSum.pv_count = sumRow.ElementAtOrDefault(indexPv_count) ?? "";
                        datas.pageSum.pv_ratio = sumRow.ElementAtOrDefault(indexPv_ratio) ?? "";
                        datas.pageSum.visit_count = sumRow.ElementAtOrDefault(indexVisit_count) ?? "";
                        datas.pageSum.visitor_count = sumRow.ElementAtOrDefault(indexVisitor_count) ?? "";
                        datas.pageSum.new_visitor_count = sumRow.ElementAtOrDefault(indexNew_visitor_count) ?? "";
                        datas.pageSum.new_visitor_ratio = sumRow.ElementAtOrDefault(indexNew_visitor_ratio) ?? "";
                        datas.pageSum.ip_count = sumRow.ElementAtOrDefault(indexIp_count) ?? "";
                        datas.pageSum.bounce_ratio = sumRow.ElementAtOrDefault(indexBounce_ratio) ?? "";
                        datas.pageSum.avg_visit_time = sumRow.ElementAtOrDefault(indexAvg_visit_time) ?? "";
                        datas.pageSum.avg_visit_pages = sumRow.ElementAtOrDefault(indexAvg_visit_pages) ?? "";
                        datas.pageSum.trans_count = sumRow.ElementAtOrDefault(indexTrans_count) ?? "";
                        datas.pageSum.trans_ratio = sumRow.ElementAtOrDefault(indexTrans_ratio) ?? "";
                    }
                }

                // The overall sum follows the same steps as pageSum. It differs only in its labels
                // and in the keyword id it uses to identify itself.
                if (result.sum != null)
                {
                    datas.sum.visit_district_name = "汇总";
                    datas.sum.visit_district_gbkName = "汇总";
                    datas.sum.visit_district_keywordId = "searchKeywordsSum";
                    datas.sum.visit_district_encodeName = "汇总";
                    var sumRow = result.sum.FirstOrDefault();
                    if (sumRow != null)
                    {
                        datas.sum.pv_count = sumRow.ElementAtOrDefault(indexPv_count) ?? "";
                        datas.sum.pv_ratio = sumRow.ElementAtOrDefault(indexPv_ratio) ?? "";
                        datas.sum.visit_count = sumRow.ElementAtOrDefault(indexVisit_count) ?? "";
                        datas.sum.visitor_count = sumRow.ElementAtOrDefault(indexVisitor_count) ?? "";
                        datas.sum.new_visitor_count = sumRow.ElementAtOrDefault(indexNew_visitor_count) ?? "";
                        datas.sum.new_visitor_ratio = sumRow.ElementAtOrDefault(indexNew_visitor_ratio) ?? "";
                        datas.sum.ip_count = sumRow.ElementAtOrDefault(indexIp_count) ?? "";
                        datas.sum.bounce_ratio = sumRow.ElementAtOrDefault(indexBounce_ratio) ?? "";
                        datas.sum.avg_visit_time = sumRow.ElementAtOrDefault(indexAvg_visit_time) ?? "";
                        datas.sum.avg_visit_pages = sumRow.ElementAtOrDefault(indexAvg_visit_pages) ?? "";
                        datas.sum.trans_count = sumRow.ElementAtOrDefault(indexTrans_count) ?? "";
                        datas.sum.trans_ratio = sumRow.ElementAtOrDefault(indexTrans_ratio) ?? "";
                    }
                }
            }
            // The returned model is never null. Parts missing from the input show up as empty
            // strings or an empty list.
            return datas;
        }
    }
}
