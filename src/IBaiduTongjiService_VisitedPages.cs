/*
 * Flattens a Baidu Tongji visited-pages result into a fixed-shape return model: per-page rows, a
 * current-page summary and a whole-period summary. Column positions are resolved once by field
 * name and then used for the list rows and both summary rows. Page identity and metric values
 * arrive in two parallel row sets that are matched only by position. Missing parts are left at
 * their defaults or become empty strings, so callers always get a non-null model.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Lanravia
{
    /// <summary>
    /// 百度统计接口服务实现
    /// </summary>
    public abstract partial class IBaiduTongjiService
    {
        /// <summary>
        /// 将百度返回值的值为空集和值为空格集合 转为 null集 或 default值     百度返回值是肯定有值的     除了 exit_ratio 
        /// </summary>
        /// <param name="result"></param>
        protected static BaiduTongjiResponse.ReturnVisitedPagesModel ConvertData(BaiduTongjiResponse.GetVisitedPagesResultModel result)
        {
            // The model is built before any input is checked, so a null result still yields total
            // 0, offset 0, an empty list and two blank summary items.
            var model = new BaiduTongjiResponse.ReturnVisitedPagesModel()      // 返回值是固定的
            {
                total = 0,              // 总数  这两个数会影响页码  total为long类型的数字
                offset = 0,             // 当前偏移量
                pageSum = new BaiduTongjiResponse.ReturnVisitedPagesResultItemModel(),     // 这一个值是当前页数据汇总
                sum = new BaiduTongjiResponse.ReturnVisitedPagesResultItemModel(),         // 这个值是整个时间段内的数据汇总
                list = new List<BaiduTongjiResponse.ReturnVisitedPagesResultItemModel>()
            };

            if (result != null)
            {
                model.total = result.total;      // 总数  这两个数会影响页码  total为long类型的数字
                model.offset = result.offset;     // 当前偏移量



                var fieldOffset = -1;

                // Every metric index comes from GetStringIndex, which gets the field list,
                // fieldOffset and a fixed position from 0 to 7; the same eight indexes are reused
                // for list rows, pageSum and sum.
                int pvCountIndex = GetStringIndex(result.fields, fieldOffset, "pv_count", 0);  // 数字用int
                int visitorCountIndex = GetStringIndex(result.fields, fieldOffset, "visitor_count", 1);
                int ipCountIndex = GetStringIndex(result.fields, fieldOffset, "ip_count", 2);
                int visit1CountIndex = GetStringIndex(result.fields, fieldOffset, "visit1_count", 3);
                int outwardCountIndex = GetStringIndex(result.fields, fieldOffset, "outward_count", 4);
                int exitCountIndex = GetStringIndex(result.fields, fieldOffset, "exit_count", 5);
                int averageStayTimeIndex = GetStringIndex(result.fields, fieldOffset, "average_stay_time", 6);    // 平均停留时长  时长格式为“Hour:Minute:Seconds”，例如“00:08:21”
                int exitRatioIndex = GetStringIndex(result.fields, fieldOffset, "exit_ratio", 7);


                // At least two groups are required: items[0] holds page info per row and items[1]
                // holds the metric rows. A null items gives null > 1, which is false, so the list
                // stays empty.
                if (result.items?.Count > 1)
                {
                    var rowIndex = 0;

                    foreach (var itemGroups in result.items.FirstOrDefault())    // 列表
                    {
                        // Each row's first element carries the page name and pageId; because it is
                        // dynamic, these members are resolved only at run time.
                        dynamic pageInfo = itemGroups?.FirstOrDefault();   // Ids 和 名称

                        var itemResult = new BaiduTongjiResponse.ReturnVisitedPagesResultItemModel()
                        {
                            visit_page_url = pageInfo?.name + "",   // 这里可能为空
                            pageId = pageInfo?.pageId + ""     // 这里可能为空
                        };

                        // Metric rows are paired with page rows by position. For example, the
                        // second page in items[0] reads items[1][1]; if items[1] has fewer rows,
                        // values is null and that page keeps its default metrics.
                        var values = result.items.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex);   // 这里可能为空

                        if (values != null)
                        {
                            // Concatenating with "" turns a missing or null cell into an empty
                            // string. With row [10, 5, …] and pvCountIndex 0, pv_count becomes
                            // "10".
                            itemResult.pv_count = values.ElementAtOrDefault(pvCountIndex) + "";   // 浏览量 (PV)  为了保证correct (为null否则为 "")

                            itemResult.visitor_count = values.ElementAtOrDefault(visitorCountIndex) + "";  // 访客数 (UV)

                            itemResult.ip_count = values.ElementAtOrDefault(ipCountIndex) + ""; // IP数   

                            itemResult.visit1_count = values.ElementAtOrDefault(visit1CountIndex) + "";  // 跳出次数

                            itemResult.outward_count = values.ElementAtOrDefault(outwardCountIndex) + ""; // 受访页面数

                            itemResult.exit_count = values.ElementAtOrDefault(exitCountIndex) + ""; // 页面退出量

                            itemResult.average_stay_time = values.ElementAtOrDefault(averageStayTimeIndex) + "";  // 平均停留时长

                            itemResult.exit_ratio = values.ElementAtOrDefault(exitRatioIndex) + ""; // 页面退出率
                        }

                        // A page row is added even when its metric row is missing, so the list has
                        // one entry per entry in items[0].
                        model.list.Add(itemResult);

                        rowIndex++;
                    }
                }


                // The label and pageId are set whenever pageSum is non-null, even if it has no
                // rows, so an empty pageSum still gives a labelled item with default metrics.
                if (result.pageSum != null)
                {
                    model.pageSum.visit_page_url = "当前汇总";
                    model.pageSum.pageId = "pageTopPagesSum";  // 为了辨别 每页汇总数据 还是 total
                    var sum = result.pageSum?.FirstOrDefault();
                    if (sum != null)
                    {
                        // Only the first pageSum row is read; ?? "" turns a missing cell into an
                        // empty string.
                        model.pageSum.pv_count = sum.ElementAtOrDefault(pvCountIndex) ?? ""; //浏览量 (PV)  为了保证correct (为null否则为 "")

                        model.pageSum.visitor_count = sum.ElementAtOrDefault(visitorCountIndex) ?? ""; //访客数 (UV)

                        model.pageSum.ip_count = sum.ElementAtOrDefault(ipCountIndex) ?? "";  // IP数   

                        model.pageSum.visit1_count = sum.ElementAtOrDefault(visit1CountIndex) ?? "";  // 跳出次数

                        model.pageSum.outward_count = sum.ElementAtOrDefault(outwardCountIndex) ?? "";  // 页面访问总数

                        model.pageSum.exit_count = sum.ElementAtOrDefault(exitCountIndex) ?? "";  // 页面退出量

                        model.pageSum.average_stay_time = sum.ElementAtOrDefault(averageStayTimeIndex) ?? "";  // 平均停留时长

                        model.pageSum.exit_ratio = sum.ElementAtOrDefault(exitRatioIndex) ?? "";    // 页面退出率  
                    }
                }

                if (result.sum != null)        // 返回值如果是 "" 也是空的
                {
                    model.sum.visit_page_url = "汇总";
                    // The different pageId values ("topPagesSum" and "pageTopPagesSum") let
                    // callers tell the whole-period total apart from the current-page summary.
                    model.sum.pageId = "topPagesSum";  // 为了辨别 每页汇总数据 还是 total
                    var sum = result.sum?.FirstOrDefault();
                    if (sum != null)
                    {

                        model.sum.pv_count = sum.ElementAtOrDefault(pvCountIndex) ?? "";   // 浏览量 (PV)  为了保证correct (为null否则为 "")

                        model.sum.visitor_count = sum.ElementAtOrDefault(visitorCountIndex) ?? "";   // 访客数 (UV)

                        model.sum.ip_count = sum.ElementAtOrDefault(ipCountIndex) ?? "";    // IP数   

                        model.sum.visit1_count = sum.ElementAtOrDefault(visit1CountIndex) ?? "";  // 跳出次数

                        model.sum.outward_count = sum.ElementAtOrDefault(outwardCountIndex) ?? "";  // 页面访问总数

                        model.sum.exit_count = sum.ElementAtOrDefault(exitCountIndex) ?? "";  // 页面退出量

                        model.sum.average_stay_time = sum.ElementAtOrDefault(averageStayTimeIndex) ?? "";   // 平均停留时长

                        model.sum.exit_ratio = sum.ElementAtOrDefault(exitRatioIndex) ?? "";   // 页面退出率  
                    }
                }
            }
            // Any part of result that was null or absent shows up here as zeros, an empty list or
            // empty strings, not as null.
            return model;
        }
    }
}
