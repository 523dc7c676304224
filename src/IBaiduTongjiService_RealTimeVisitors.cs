/*
 * Turns the raw latest-visitors result from the Baidu Tongji API into the model returned to
 * callers. Column positions are first looked up from result.fields by name. Each row of items[0]
 * then yields one output entry: its flat values come from items[1] at the same row index and the
 * looked-up column position. Its nested detail object, read dynamically, fills the detail model
 * and its visit paths. A null result or empty items still yields a model with an empty list, never
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Newtonsoft.Json.Linq;

namespace Lanravia
{
    /// <summary>
    /// 百度统计数据获取与返回
    /// </summary>
    public abstract partial class IBaiduTongjiService
    {
        /// <summary>
        /// 执行接口返回数据转换
        /// </summary>
        protected static BaiduTongjiResponse.ReturnLatestVisitorsModel ConvertData(BaiduTongjiResponse.GetLatestVisitorsResultModel result)
        {
            // The defaults of total 0 and an empty list are what a caller gets back when result is
            // null, so callers never have to handle a null list.
            BaiduTongjiResponse.ReturnLatestVisitorsModel returnModel = new BaiduTongjiResponse.ReturnLatestVisitorsModel() { total = 0, list = new List<BaiduTongjiResponse.ReturnLatestVisitorsResultItemModel>() };
            if (result != null)
            {
                // total is copied as reported and is not recounted, so it can differ from
                // list.Count when rows are skipped below.
                returnModel.total = result.total;
                returnModel.list = new List<BaiduTongjiResponse.ReturnLatestVisitorsResultItemModel>();
                // When items is null, the lifted comparison of null with 0 is false, so a null
                // items list is treated the same as an empty one.
                if (result.items?.Count > 0)
                {
                    var fieldOffset = -1;
                    // Each column position is looked up by its field name. The number 0 to 8 is
                    // passed along with each name, and fieldOffset is passed as -1 each time.
                    var indexStart_time = GetStringIndex(result.fields, fieldOffset, "start_time", 0);
                    var indexArea = GetStringIndex(result.fields, fieldOffset, "area", 1);
                    var indexSource = GetStringIndex(result.fields, fieldOffset, "source", 2);
                    var indexAccess_page = GetStringIndex(result.fields, fieldOffset, "access_page", 3);
                    var indexSearchword = GetStringIndex(result.fields, fieldOffset, "searchword", 4);
                    var indexIp = GetStringIndex(result.fields, fieldOffset, "ip", 5);
                    var indexVisitorId = GetStringIndex(result.fields, fieldOffset, "visitorId", 6);
                    var indexVisit_time = GetStringIndex(result.fields, fieldOffset, "visit_time", 7);
                    var indexVisit_pages = GetStringIndex(result.fields, fieldOffset, "visit_pages", 8);
                    // rowIndex starts at -1 so that the first increment inside the loop makes it
                    // 0.
                    var rowIndex = -1;
                    foreach (var item in result.items.FirstOrDefault())
                    {
                        // The index is advanced before the null/empty check, so a skipped row
                        // still uses up its position, and later rows stay aligned with the
                        // matching rows in items[1].
                        rowIndex++;
                        if (item != null && item.Count > 0)
                        {
                            BaiduTongjiResponse.ReturnLatestVisitorsResultItemModel model = new BaiduTongjiResponse.ReturnLatestVisitorsResultItemModel();
                            // Every lookup falls back to "" at each level. Examples are a missing
                            // items[1], a row beyond its end, or a column index that is negative
                            // or too large. Enumerable.ElementAtOrDefault returns null for
                            // out-of-range indexes, and ?? then turns that null into "".
                            model.start_time = (result.items?.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex)?.ElementAtOrDefault(indexStart_time) ?? "")?.ToString();
                            model.area = (result.items?.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex)?.ElementAtOrDefault(indexArea) ?? "")?.ToString();
                            // source is the one flat column that is not kept as text: its string
                            // is handed to JsonHelper.StringToJson to build a FromType.
                            model.source = JsonHelper.StringToJson<BaiduTongjiResponse.FromType>((result.items?.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex)?.ElementAtOrDefault(indexSource) ?? "")?.ToString());
                            model.access_page = (result.items?.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex)?.ElementAtOrDefault(indexAccess_page) ?? "")?.ToString();
                            model.searchword = (result.items?.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex)?.ElementAtOrDefault(indexSearchword) ?? "")?.ToString();
                            model.ip = (result.items?.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex)?.ElementAtOrDefault(indexIp) ?? "")?.ToString();
                            model.visitorId = (result.items?.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex)?.ElementAtOrDefault(indexVisitorId) ?? "")?.ToString();
                            model.visit_time = (result.items?.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex)?.ElementAtOrDefault(indexVisit_time) ?? "")?.ToString();
                            model.visit_pages = (result.items?.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex)?.ElementAtOrDefault(indexVisit_pages) ?? "")?.ToString();
                            // The detail object is taken from the first element of the items[0]
                            // row, not from items[1]. When it is null, model.detail stays unset
                            // and the entry is still added.
                            dynamic detailData = ((dynamic)item.FirstOrDefault())?.detail;
                            if (detailData != null)
                            {
                                List<BaiduTongjiResponse.ReturnLatestVisitorsResultItemModel.VisitPath> paths = new List<BaiduTongjiResponse.ReturnLatestVisitorsResultItemModel.VisitPath>();
                                if (detailData?.paths != null)
                                {
                                    foreach (var path in detailData?.paths)
                                    {
                                        // Each path entry is a JSON array that is turned into a
                                        // list of strings by position. For example,
                                        // ["10:01","30","/index"] gives time "10:01", stayDuration
                                        // "30" and path "/index", and any missing position becomes
                                        // "".
                                        var pathModel = JsonHelper.StringToJson<List<string>>(((JArray)path).Lanravia_ToJsonString());
                                        paths.Add(new BaiduTongjiResponse.ReturnLatestVisitorsResultItemModel.VisitPath()
                                        {
                                            time = pathModel.ElementAtOrDefault(0) ?? "",
                                            stayDuration = pathModel.ElementAtOrDefault(1) ?? "",
                                            path = pathModel.ElementAtOrDefault(2) ?? ""
                                        });
                                    }
                                }
                                // Unlike the flat row values, these string casts get no ""
                                // fallback, so absent detail fields may stay null. Only the three
                                // nested fromType fields default to "".
                                model.detail = new BaiduTongjiResponse.ReturnLatestVisitorsResultItemModel.ReturnLatestVisitorsResultItemDetailModel
                                {
                                    deviceType = ((string)detailData.deviceType),
                                    os = ((string)detailData.os),
                                    color = ((string)detailData.color),
                                    cookie = ((string)detailData.cookie),
                                    visitorType = ((string)detailData.visitorType),
                                    isp = ((string)detailData.isp),
                                    language = ((string)detailData.language),
                                    resolution = ((string)detailData.resolution),
                                    userId = ((string)detailData.userId),
                                    browserType = ((string)detailData.browserType),
                                    from_word = ((string)detailData.from_word),
                                    ipStatus = ((string)detailData.ipStatus),
                                    visitorFrequency = ((string)detailData.visitorFrequency),
                                    java = ((string)detailData.java),
                                    lastVisitTime = ((string)detailData.lastVisitTime),
                                    fromType = new BaiduTongjiResponse.FromType
                                    {
                                        fromType = ((string)detailData.fromType?.fromType) ?? "",
                                        tip = ((string)detailData.fromType?.tip) ?? "",
                                        url = ((string)detailData.fromType?.url) ?? ""
                                    },
                                    antiCode = ((string)detailData.antiCode),
                                    browser = ((string)detailData.browser),
                                    osType = ((string)detailData.osType),
                                    endPage = ((string)detailData.endPage),
                                    visitorStatus = ((string)detailData.visitorStatus),
                                    flash = ((string)detailData.flash),
                                    accessPage = ((string)detailData.accessPage),
                                    paths = paths
                                };
                            }
                            // Only rows that are non-null and non-empty are added, so the list can
                            // be shorter than items[0].
                            returnModel.list.Add(model);
                        }
                    }
                }
            }
            // The model is returned in every case, with whatever rows were converted.
            return returnModel;
        }
    }
}
