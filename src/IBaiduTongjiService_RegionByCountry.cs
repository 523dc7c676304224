/*
 * Flattens a region-by-country statistics result into a model of string-valued rows: one row per
 * region, plus a page total and an overall total. The column positions for the twelve metrics are
 * resolved once from the result's field list. They are then applied the same way to every region
 * row and to both totals. Region names and ids come from the first element of the result's items,
 * while metric values come from the second element, matched to regions by position. Every value is
 * rendered as text, so a missing entry becomes text rather than an error.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lanravia
{
    public abstract partial class IBaiduTongjiService
    {
        /// <summary>
        /// Returns a fully built model for any input; a null result yields zero total and offset,
        /// an empty list and two blank summary rows.
        /// </summary>
        protected static BaiduTongjiResponse.ReturnRegionByCountryModel ConvertData(BaiduTongjiResponse.GetRegionByCountryResultModel result)
        {
            // The totals and list are created up front so callers need not null-check pageSum, sum
            // or list, whatever the result holds.
            var model = new BaiduTongjiResponse.ReturnRegionByCountryModel()
            {
                total = 0,
                offset = 0,
                pageSum = new BaiduTongjiResponse.ReturnRegionByCountryResultItemModel(),
                sum = new BaiduTongjiResponse.ReturnRegionByCountryResultItemModel(),
                list = new List<BaiduTongjiResponse.ReturnRegionByCountryResultItemModel>()
            };
            if (result != null)
            {
                model.total = result.total;
                model.offset = result.offset;
                // The offset -1 is passed to every lookup, while the last argument gives
                // the default column position for each field.
                int fieldOffset = -1;
                // Each index is whatever GetStringIndex resolves for the field name. The same
                // index is used later for region rows, pageSum and sum, so all three must share
                // the fields' column order.
                int pv_count = GetStringIndex(result.fields, fieldOffset, "pv_count", 0);//浏览量(PV) 
                int pv_ratio = GetStringIndex(result.fields, fieldOffset, "pv_ratio", 1);//浏览量(PV)占比  
                int visit_count = GetStringIndex(result.fields, fieldOffset, "visit_count", 2);//访问次数  
                int visitor_count = GetStringIndex(result.fields, fieldOffset, "visitor_count", 3);//访客数(UV)
                int new_visitor_count = GetStringIndex(result.fields, fieldOffset, "new_visitor_count", 4);//新访客数   
                int new_visitor_ratio = GetStringIndex(result.fields, fieldOffset, "new_visitor_ratio", 5);//新访客比例 
                int ip_count = GetStringIndex(result.fields, fieldOffset, "ip_count", 6);//IP数 
                int bounce_ratio = GetStringIndex(result.fields, fieldOffset, "bounce_ratio", 7);//跳出率 
                int avg_visit_time = GetStringIndex(result.fields, fieldOffset, "avg_visit_time", 8);//平均访问时长    
                int avg_visit_pages = GetStringIndex(result.fields, fieldOffset, "avg_visit_pages", 9);//平均访问页数    
                int trans_count = GetStringIndex(result.fields, fieldOffset, "trans_count", 10);//转化次数   
                int trans_ratio = GetStringIndex(result.fields, fieldOffset, "trans_ratio", 11);//转化率  
                // A null items gives a null Count, which compares false, so the block is skipped.
                // At least two entries are needed because the first lists the regions and the
                // second holds their metric rows.
                if (result.items?.Count > 1)
                {
                    int i = 0;
                    // i counts regions so that the i-th region is paired with the i-th metric row.
                    foreach (var itemDistrict in result.items.FirstOrDefault())
                    {
                        // region is dynamic, so name and countryId are bound at run time. A null
                        // region leaves both strings empty, because null plus "" yields "".
                        dynamic region = itemDistrict?.FirstOrDefault();
                        var item = new BaiduTongjiResponse.ReturnRegionByCountryResultItemModel();
                        item.visit_district_title = region?.name + "";
                        item.visit_district_countryId = region?.countryId + "";

                        // When there are fewer metric rows than regions, the unmatched regions are
                        // still added, carrying only their title and id.
                        var _items = result.items.ElementAtOrDefault(1)?.ElementAtOrDefault(i);
                        if (_items != null)
                        {
                            // ElementAtOrDefault gives the default value instead of throwing for
                            // an index outside the row. For example, with a row [10, "5%"] and
                            // pv_count resolved to 0, pv_count becomes "10"; index 12 on that row
                            // yields the default, and a null default becomes "".
                            item.pv_count = _items.ElementAtOrDefault(pv_count) + "";
                            item.pv_ratio = _items.ElementAtOrDefault(pv_ratio) + "";
                            item.visit_count = _items.ElementAtOrDefault(visit_count) + "";
                            item.visitor_count = _items.ElementAtOrDefault(visitor_count) + "";
                            item.new_visitor_count = _items.ElementAtOrDefault(new_visitor_count) + "";
                            item.new_visitor_ratio = _items.ElementAtOrDefault(new_visitor_ratio) + "";
                            item.ip_count = _items.ElementAtOrDefault(ip_count) + "";
                            item.bounce_ratio = _items.ElementAtOrDefault(bounce_ratio) + "";
                            item.avg_visit_time = _items.ElementAtOrDefault(avg_visit_time) + "";
                            item.avg_visit_pages = _items.ElementAtOrDefault(avg_visit_pages) + "";
                            item.trans_count = _items.ElementAtOrDefault(trans_count) + "";
                            item.trans_ratio = _items.ElementAtOrDefault(trans_ratio) + "";
                        }
                        model.list.Add(item);
                        i++;
                    }
                }
                if (result.pageSum != null)
                {
                    // The label and id are set whenever pageSum exists, even if its first row is
                    // null. In that case the metric fields keep whatever a new item model starts
                    // with.
                    model.pageSum.visit_district_title = "当前汇总";
                    model.pageSum.visit_district_countryId = "pageRegionByCountrysSum";
                    // Only the first row of pageSum is read; any further rows are ignored.
                    var _pageSum = result.pageSum.FirstOrDefault();
                    if (_pageSum != null)
                    {
                        model.pageSum.pv_count = _pageSum.ElementAtOrDefault(pv_count) + "";//浏览量(PV) 
                        model.pageSum.pv_ratio = _pageSum.ElementAtOrDefault(pv_ratio) + "";//浏览量(PV)占比  
                        model.pageSum.visit_count = _pageSum.ElementAtOrDefault(visit_count) + "";//访问次数  
                        model.pageSum.visitor_count = _pageSum.ElementAtOrDefault(visitor_count) + "";//访客数(UV)
                        model.pageSum.new_visitor_count = _pageSum.ElementAtOrDefault(new_visitor_count) + "";//新访客数   
                        model.pageSum.new_visitor_ratio = _pageSum.ElementAtOrDefault(new_visitor_ratio) + "";//新访客比例 
                        model.pageSum.ip_count = _pageSum.ElementAtOrDefault(ip_count) + "";//IP数 
                        model.pageSum.bounce_ratio = _pageSum.ElementAtOrDefault(bounce_ratio) + "";//跳出率 
                        model.pageSum.avg_visit_time = _pageSum.ElementAtOrDefault(avg_visit_time) + "";//平均访问时长    
                        model.pageSum.avg_visit_pages = _pageSum.ElementAtOrDefault(avg_visit_pages) + "";//平均访问页数    
                        model.pageSum.trans_count = _pageSum.ElementAtOrDefault(trans_count) + "";//转化次数   
                        model.pageSum.trans_ratio = _pageSum.ElementAtOrDefault(trans_ratio) + "";//转化率 
                    }
                }
                if (result.sum != null)
                {
                    // Handled like pageSum: a fixed label and id, then metrics from the first row
                    // only, using the indexes resolved from the fields.
                    model.sum.visit_district_title = "汇总";
                    model.sum.visit_district_countryId = "regionByCountrysSum";
                    var _sum = result.sum.FirstOrDefault();
                    if (_sum != null)
                    {
                        model.sum.pv_count = _sum.ElementAtOrDefault(pv_count) + "";//浏览量(PV)
                        model.sum.pv_ratio = _sum.ElementAtOrDefault(pv_ratio) + "";//浏览量(PV)占比  
                        model.sum.visit_count = _sum.ElementAtOrDefault(visit_count) + "";//访问次数  
                        model.sum.visitor_count = _sum.ElementAtOrDefault(visitor_count) + "";//访客数(UV)
                        model.sum.new_visitor_count = _sum.ElementAtOrDefault(new_visitor_count) + "";//新访客数   
                        model.sum.new_visitor_ratio = _sum.ElementAtOrDefault(new_visitor_ratio) + "";//新访客比例 
                        model.sum.ip_count = _sum.ElementAtOrDefault(ip_count) + "";//IP数 
                        model.sum.bounce_ratio = _sum.ElementAtOrDefault(bounce_ratio) + "";//跳出率 
                        model.sum.avg_visit_time = _sum.ElementAtOrDefault(avg_visit_time) + "";//平均访问时长    
                        model.sum.avg_visit_pages = _sum.ElementAtOrDefault(avg_visit_pages) + "";//平均访问页数    
                        model.sum.trans_count = _sum.ElementAtOrDefault(trans_count) + "";//转化次数   
                        model.sum.trans_ratio = _sum.ElementAtOrDefault(trans_ratio) + "";//转化率  
                    }
                }
            }
            // Returned even for null input, so the caller never receives null.
            return model;
        }
    }
}
