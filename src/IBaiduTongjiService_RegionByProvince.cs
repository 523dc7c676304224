/*
 * Flattens a province-level region report into one response shape: one list entry per region, plus
 * a page total and a grand total. ConvertData first builds an empty response, so a null input
 * still gives callers an object with zero counts and empty members. It then gets each metric's
 * column position through GetStringIndex. It uses those same positions to read the per-region
 * rows, the page summary row and the overall summary row. Each metric is stored as a string, and
 * absent values become empty strings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Lanravia
{
    public abstract partial class IBaiduTongjiService
    {
        /// <summary>
        /// 获取 按省份统计 返回标准实体
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        protected static BaiduTongjiResponse.ReturnRegionByProvinceModel ConvertData(BaiduTongjiResponse.GetRegionByProvinceResultModel result)
        {
            // These defaults are what the caller gets for a null result, and what remains in
            // pageSum or sum when those parts of the result are null.
            BaiduTongjiResponse.ReturnRegionByProvinceModel response = new BaiduTongjiResponse.ReturnRegionByProvinceModel()
            {
                total = 0,
                offset = 0,
                pageSum = new BaiduTongjiResponse.ReturnRegionByProvinceResultItemModel(),
                sum = new BaiduTongjiResponse.ReturnRegionByProvinceResultItemModel(),
                list = new List<BaiduTongjiResponse.ReturnRegionByProvinceResultItemModel>()
            };

            // Nothing below runs on null input, so total and offset stay 0.
            if (result != null)
            {
                response.total = result.total;
                response.offset = result.offset;

                #region 取得字段名的序号
                // The same offset is passed to every lookup below; each figure's column
                // position is then taken from its name in result.fields, so the rows are read by
                // field name, not by a fixed order.
                int fieldOffset = -1;
                // The last argument runs from 0 to 11 in the order of these lookups. Each resolved
                // position is reused for the region rows and both summary rows, so a wrong
                // position here shifts the same figure in all three places.
                int pv_count = GetStringIndex(result.fields, fieldOffset, "pv_count", 0);
                int pv_ratio = GetStringIndex(result.fields, fieldOffset, "pv_ratio", 1);
                int visit_count = GetStringIndex(result.fields, fieldOffset, "visit_count", 2);
                int visitor_count = GetStringIndex(result.fields, fieldOffset, "visitor_count", 3);
                int new_visitor_count = GetStringIndex(result.fields, fieldOffset, "new_visitor_count", 4);
                int new_visitor_ratio = GetStringIndex(result.fields, fieldOffset, "new_visitor_ratio", 5);
                int ip_count = GetStringIndex(result.fields, fieldOffset, "ip_count", 6);
                int bounce_ratio = GetStringIndex(result.fields, fieldOffset, "bounce_ratio", 7);
                int avg_visit_time = GetStringIndex(result.fields, fieldOffset, "avg_visit_time", 8);
                int avg_visit_pages = GetStringIndex(result.fields, fieldOffset, "avg_visit_pages", 9);
                int trans_count = GetStringIndex(result.fields, fieldOffset, "trans_count", 10);
                int trans_ratio = GetStringIndex(result.fields, fieldOffset, "trans_ratio", 11);
                #endregion

                #region 取得集合数据
                // At least two entries are needed: the first lists the regions and the second
                // holds their metric rows. With fewer entries, the list stays empty.
                if (result.items != null && result.items.Count > 1)
                {
                    // Starts at 0 and rises by one per region, so it always equals the region's
                    // position in the first entry.
                    int rowIndex = 0;
                    // rowIndex counts the regions so that each one is paired with the row at the
                    // same position in the second entry.
                    foreach (var data in result.items?.FirstOrDefault())
                    {
                        // Only the first element of each region entry is read. Its name and area
                        // are reached through dynamic binding, so whether they exist is checked
                        // only at run time.
                        dynamic visit_district = data?.FirstOrDefault();
                        var item_model = new BaiduTongjiResponse.ReturnRegionByProvinceResultItemModel();

                        // Concatenating with an empty string turns a null value into "" rather
                        // than leaving the field null.
                        item_model.visit_district_title = visit_district?.name + "";
                        item_model.visit_district_area = visit_district?.area + "";

                        // Rows are matched only by position. With 5 regions and 3 rows in the
                        // second entry, regions 0 to 2 get rows 0 to 2, and regions 3 and 4 get no
                        // row.
                        List<dynamic> item_row = result.items?.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex);
                        // A region without a matching row is still added, carrying only its title
                        // and area.
                        if (item_row != null)
                        {
                            // ElementAtOrDefault returns null for any index outside the row,
                            // negative ones included, so an unresolved column yields "" instead of
                            // throwing.
                            item_model.pv_count = item_row?.ElementAtOrDefault(pv_count) + "";
                            item_model.pv_ratio = item_row?.ElementAtOrDefault(pv_ratio) + "";
                            item_model.visit_count = item_row?.ElementAtOrDefault(visit_count) + "";
                            item_model.visitor_count = item_row?.ElementAtOrDefault(visitor_count) + "";
                            item_model.new_visitor_count = item_row?.ElementAtOrDefault(new_visitor_count) + "";
                            item_model.new_visitor_ratio = item_row?.ElementAtOrDefault(new_visitor_ratio) + "";
                            item_model.ip_count = item_row?.ElementAtOrDefault(ip_count) + "";
                            item_model.bounce_ratio = item_row?.ElementAtOrDefault(bounce_ratio) + "";
                            item_model.avg_visit_time = item_row?.ElementAtOrDefault(avg_visit_time) + "";
                            item_model.avg_visit_pages = item_row?.ElementAtOrDefault(avg_visit_pages) + "";
                            item_model.trans_count = item_row?.ElementAtOrDefault(trans_count) + "";
                            item_model.trans_ratio = item_row?.ElementAtOrDefault(trans_ratio) + "";
                        }
                        // Regions are added in the order of the first entry, so the list's order
                        // and count follow that entry, not the second.
                        response.list.Add(item_model);
                        rowIndex++;
                    }
                }
                #endregion

                #region 取得分页汇总数据
                if (result.pageSum != null)
                {
                    // The title and area label are set whenever pageSum exists, even if it holds
                    // no row. These fixed labels set this row apart from the region rows.
                    response.pageSum.visit_district_title = "当前汇总";
                    response.pageSum.visit_district_area = "pageRegionByProvincesSum";

                    // Only the first row of the page summary is used. Its cells are typed as
                    // strings, so a null-coalescing fallback replaces the concatenation used for
                    // region rows.
                    List<string> pageSumRow = result.pageSum?.FirstOrDefault();
                    if (pageSumRow != null)
                    {
                        // A missing cell becomes "" here as well, so when a summary row exists,
                        // none of its metric fields is left null.
                        response.pageSum.pv_count = pageSumRow?.ElementAtOrDefault(pv_count) ?? "";
                        response.pageSum.pv_ratio = pageSumRow?.ElementAtOrDefault(pv_ratio) ?? "";
                        response.pageSum.visit_count = pageSumRow?.ElementAtOrDefault(visit_count) ?? "";
                        response.pageSum.visitor_count = pageSumRow?.ElementAtOrDefault(visitor_count) ?? "";
                        response.pageSum.new_visitor_count = pageSumRow?.ElementAtOrDefault(new_visitor_count) ?? "";
                        response.pageSum.new_visitor_ratio = pageSumRow?.ElementAtOrDefault(new_visitor_ratio) ?? "";
                        response.pageSum.ip_count = pageSumRow?.ElementAtOrDefault(ip_count) ?? "";
                        response.pageSum.bounce_ratio = pageSumRow?.ElementAtOrDefault(bounce_ratio) ?? "";
                        response.pageSum.avg_visit_time = pageSumRow?.ElementAtOrDefault(avg_visit_time) ?? "";
                        response.pageSum.avg_visit_pages = pageSumRow?.ElementAtOrDefault(avg_visit_pages) ?? "";
                        response.pageSum.trans_count = pageSumRow?.ElementAtOrDefault(trans_count) ?? "";
                        response.pageSum.trans_ratio = pageSumRow?.ElementAtOrDefault(trans_ratio) ?? "";
                    }
                }
                #endregion

                #region 取得全部汇总数据
                // Follows the same steps as the page summary, but over the whole result set and
                // with its own fixed labels.
                if (result.sum != null)
                {
                    response.sum.visit_district_title = "汇总";
                    response.sum.visit_district_area = "regionByProvincesSum";

                    List<string> sumRow = result.sum?.FirstOrDefault();
                    if (sumRow != null)
                    {
                        response.sum.pv_count = sumRow?.ElementAtOrDefault(pv_count) ?? "";
                        response.sum.pv_ratio = sumRow?.ElementAtOrDefault(pv_ratio) ?? "";
                        response.sum.visit_count = sumRow?.ElementAtOrDefault(visit_count) ?? "";
                        response.sum.visitor_count = sumRow?.ElementAtOrDefault(visitor_count) ?? "";
                        response.sum.new_visitor_count = sumRow?.ElementAtOrDefault(new_visitor_count) ?? "";
                        response.sum.new_visitor_ratio = sumRow?.ElementAtOrDefault(new_visitor_ratio) ?? "";
                        response.sum.ip_count = sumRow?.ElementAtOrDefault(ip_count) ?? "";
                        response.sum.bounce_ratio = sumRow?.ElementAtOrDefault(bounce_ratio) ?? "";
                        response.sum.avg_visit_time = sumRow?.ElementAtOrDefault(avg_visit_time) ?? "";
                        response.sum.avg_visit_pages = sumRow?.ElementAtOrDefault(avg_visit_pages) ?? "";
                        response.sum.trans_count = sumRow?.ElementAtOrDefault(trans_count) ?? "";
                        response.sum.trans_ratio = sumRow?.ElementAtOrDefault(trans_ratio) ?? "";
                    }
                }
                #endregion
            }
            // Never null; fields whose input parts were missing keep their defaults.
            return response;
        }
    }
}
