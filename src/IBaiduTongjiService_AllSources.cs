/*
 * Converts the "all sources" statistics result from the Baidu Tongji API into a flat return model
 * of string fields: one entry per traffic source, plus a page subtotal and an overall total. The
 * shape of the API result drives the conversion. The `fields` list gives each metric's column
 * position, `items[0]` holds the source descriptors and `items[1]` holds the metric rows at the
 * same positions. `pageSum` and `sum` each carry one row of values.
 */
#region 引入命名空间

using Lanravia;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

#endregion 引入命名空间

namespace Lanravia
{
    /// <summary>
    /// 百度统计接口服务(百度统计API() )
    /// </summary>
    public abstract partial class IBaiduTongjiService
    {
        #region 成员
        /// <summary>
        /// Always returns a non-null model, even when `result` is null. The metric columns are
        /// resolved once and then shared by the per-source rows, the page subtotal and the overall
        /// total.
        /// </summary>
        protected static BaiduTongjiResponse.ReturnAllSourcesModel ConvertData(BaiduTongjiResponse.GetAllSourcesResultModel result)
        {
            // The sub-objects start out empty so that callers never meet a null `pageSum`, `sum`
            // or `list`. With a null input, the model keeps `total` 0 and an empty list.
            BaiduTongjiResponse.ReturnAllSourcesModel resultModel = new BaiduTongjiResponse.ReturnAllSourcesModel()
            {
                total = 0L,
                pageSum = new BaiduTongjiResponse.ReturnAllSourcesResultItemModel(),
                sum = new BaiduTongjiResponse.ReturnAllSourcesResultItemModel(),
                list = new List<BaiduTongjiResponse.ReturnAllSourcesResultItemModel>()
            };
            //可能为Null
            if (result != null)
            {
                // `total` is copied from the response as it stands; it is not recounted from the
                // rows built below.
                resultModel.total = result.total;
                //输出字段
                int fieldOffset = -1;
                // Each metric's column index is looked up by its name in `result.fields`. The
                // offset -1 and the position the metric holds in the fixed order (0 for pv_count
                // through 11 for trans_ratio) are passed to `GetStringIndex`. The index it returns
                // selects the value from every row below.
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
                // At least two `items` entries are needed, because `items[0]` and `items[1]` are
                // read together. A null `items` compares as false here, so the list stays empty.
                if (result.items?.Count > 1)
                {
                    // `i` pairs the i-th source descriptor with the i-th metric row in `items[1]`.
                    int i = 0;
                    foreach (List<object> item in result.items.FirstOrDefault())
                    {
                        // The first element of each descriptor is read dynamically for its `name`
                        // and `source` members.
                        dynamic source = item?.FirstOrDefault();
                        BaiduTongjiResponse.ReturnAllSourcesResultItemModel returnModel = new BaiduTongjiResponse.ReturnAllSourcesResultItemModel();
                        // Concatenating with "" turns a null value into an empty string rather
                        // than leaving the field null.
                        returnModel.source_type_title = source?.name + "";
                        returnModel.source_type_source = source?.source + "";
                        // If `items[1]` has fewer rows than there are sources, this is null for
                        // the extra sources. For example, with 3 descriptors and 2 rows, the third
                        // entry gets only its title and source, and its metrics keep the model's
                        // defaults.
                        List<dynamic> array = result.items.ElementAtOrDefault(1)?.ElementAtOrDefault(i);
                        if (array != null)
                        {
                            // When an index falls outside the row, `ElementAtOrDefault` yields
                            // null, and the concatenation turns that into "".
                            returnModel.pv_count = array.ElementAtOrDefault(pv_count) + "";
                            returnModel.pv_ratio = array.ElementAtOrDefault(pv_ratio) + "";
                            returnModel.visit_count = array.ElementAtOrDefault(visit_count) + "";
                            returnModel.visitor_count = array.ElementAtOrDefault(visitor_count) + "";
                            returnModel.new_visitor_count = array.ElementAtOrDefault(new_visitor_count) + "";
                            returnModel.new_visitor_ratio = array.ElementAtOrDefault(new_visitor_ratio) + "";
                            returnModel.ip_count = array.ElementAtOrDefault(ip_count) + "";
                            returnModel.bounce_ratio = array.ElementAtOrDefault(bounce_ratio) + "";
                            returnModel.avg_visit_time = array.ElementAtOrDefault(avg_visit_time) + "";
                            returnModel.avg_visit_pages = array.ElementAtOrDefault(avg_visit_pages) + "";
                            returnModel.trans_count = array.ElementAtOrDefault(trans_count) + "";
                            returnModel.trans_ratio = array.ElementAtOrDefault(trans_ratio) + "";
                        }
                        // An entry is added for every descriptor, whether or not a metric row was
                        // found for it.
                        resultModel.list.Add(returnModel);
                        i++;
                    }
                }
                if (result.pageSum != null)
                {
                    // The page subtotal gets a fixed title and source key, so it can be shown in
                    // the same format as a source row.
                    resultModel.pageSum.source_type_title = "当前汇总";
                    resultModel.pageSum.source_type_source = "pageSourcesSum";
                    // Only the first row of `pageSum` is used; any further rows are ignored.
                    List<string> array = result.pageSum.FirstOrDefault();
                    if (array != null)
                    {
                        // The values here are already strings, so `??` gives the same empty-string
                        // fallback for missing columns.
                        resultModel.pageSum.pv_count = array.ElementAtOrDefault(pv_count) ?? "";
                        resultModel.pageSum.pv_ratio = array.ElementAtOrDefault(pv_ratio) ?? "";
                        resultModel.pageSum.visit_count = array.ElementAtOrDefault(visit_count) ?? "";
                        resultModel.pageSum.visitor_count = array.ElementAtOrDefault(visitor_count) ?? "";
                        resultModel.pageSum.new_visitor_count = array.ElementAtOrDefault(new_visitor_count) ?? "";
                        resultModel.pageSum.new_visitor_ratio = array.ElementAtOrDefault(new_visitor_ratio) ?? "";
                        resultModel.pageSum.ip_count = array.ElementAtOrDefault(ip_count) ?? "";
                        resultModel.pageSum.bounce_ratio = array.ElementAtOrDefault(bounce_ratio) ?? "";
                        resultModel.pageSum.avg_visit_time = array.ElementAtOrDefault(avg_visit_time) ?? "";
                        resultModel.pageSum.avg_visit_pages = array.ElementAtOrDefault(avg_visit_pages) ?? "";
                        resultModel.pageSum.trans_count = array.ElementAtOrDefault(trans_count) ?? "";
                        resultModel.pageSum.trans_ratio = array.ElementAtOrDefault(trans_ratio) ?? "";
                    }
                }
                if (result.sum != null)
                {
                    // The overall total is filled the same way as the page subtotal, but with its
                    // own title and source key.
                    resultModel.sum.source_type_title = "汇总";
                    resultModel.sum.source_type_source = "sourcesSum";
                    List<string> array = result.sum.FirstOrDefault();
                    if (array != null)
                    {
                        resultModel.sum.pv_count = array.ElementAtOrDefault(pv_count) ?? "";
                        resultModel.sum.pv_ratio = array.ElementAtOrDefault(pv_ratio) ?? "";
                        resultModel.sum.visit_count = array.ElementAtOrDefault(visit_count) ?? "";
                        resultModel.sum.visitor_count = array.ElementAtOrDefault(visitor_count) ?? "";
                        resultModel.sum.new_visitor_count = array.ElementAtOrDefault(new_visitor_count) ?? "";
                        resultModel.sum.new_visitor_ratio = array.ElementAtOrDefault(new_visitor_ratio) ?? "";
                        resultModel.sum.ip_count = array.ElementAtOrDefault(ip_count) ?? "";
                        resultModel.sum.bounce_ratio = array.ElementAtOrDefault(bounce_ratio) ?? "";
                        resultModel.sum.avg_visit_time = array.ElementAtOrDefault(avg_visit_time) ?? "";
                        resultModel.sum.avg_visit_pages = array.ElementAtOrDefault(avg_visit_pages) ?? "";
                        resultModel.sum.trans_count = array.ElementAtOrDefault(trans_count) ?? "";
                        resultModel.sum.trans_ratio = array.ElementAtOrDefault(trans_ratio) ?? "";
                    }
                }
            }
            // When only some parts of the input are present, the parts that are missing stay as
            // the empty objects created at the start.
            return resultModel;
        }
        #endregion 成员
    }
}
