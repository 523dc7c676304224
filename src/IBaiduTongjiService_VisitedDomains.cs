/*
 * Flattens a raw visited-domains statistics result into one item per domain plus two summary rows.
 * The name and id of each domain come from the first block of result.items, and its metrics come
 * from the row at the same position in the second block. The metric columns are located once
 * through GetStringIndex and shared by the domain rows and both summary rows. Every metric is
 * copied as a string.
 */
using System.Collections.Generic;
using System.Linq;
using Lanravia;

// ReSharper disable once CheckNamespace
namespace Lanravia
{
    public abstract partial class IBaiduTongjiService
    {
        /// <summary>
        /// 来访域名
        /// </summary>
        /// <param name="result">原始结果</param>
        /// <returns></returns>
        protected static BaiduTongjiResponse.ReturnVisitedDomainsModel ConvertData(
            BaiduTongjiResponse.GetVisitedDomainsResultModel result)
        {
            // The result starts with zero counts, empty summary items and an empty list, so
            // callers get a usable object, never null, even when result is null or empty.
            var _result = new BaiduTongjiResponse.ReturnVisitedDomainsModel
            {
                total = 0,
                offset = 0,
                pageSum = new BaiduTongjiResponse.ReturnVisitedDomainsResultItemModel(),
                sum = new BaiduTongjiResponse.ReturnVisitedDomainsResultItemModel(),
                list = new List<BaiduTongjiResponse.ReturnVisitedDomainsResultItemModel>()
            };

            // When result is null, the defaults built above are returned unchanged.
            if (result != null)
            {
                _result.total = result.total;
                _result.offset = result.offset;

                var _fieldOffset = -1;
                // Each column position is looked up by field name in result.fields; the last
                // argument is the position used when the field is missing. The lookup runs even
                // when items is empty because the two sum rows below reuse these indexes.
                var _pvCountIndex = GetStringIndex(result.fields, _fieldOffset, "pv_count", 0);
                var _pvRatioIndex = GetStringIndex(result.fields, _fieldOffset, "pv_ratio", 1);
                var _visitCountIndex = GetStringIndex(result.fields, _fieldOffset, "visit_count", 2);
                var _visitorCountIndex = GetStringIndex(result.fields, _fieldOffset, "visitor_count", 3);
                var _newVisitorCountIndex = GetStringIndex(result.fields, _fieldOffset, "new_visitor_count", 4);
                var _newVisitorRatioIndex = GetStringIndex(result.fields, _fieldOffset, "new_visitor_ratio", 5);
                var _ipCountIndex = GetStringIndex(result.fields, _fieldOffset, "ip_count", 6);
                var _averageStayTimeIndex = GetStringIndex(result.fields, _fieldOffset, "average_stay_time", 7);
                var _avgVisitPagesIndex = GetStringIndex(result.fields, _fieldOffset, "avg_visit_pages", 8);
                var _sessionBounceRatioIndex = GetStringIndex(result.fields, _fieldOffset, "session_bounce_ratio", 9);

                // At least two blocks are needed: items[0] holds the domain descriptors and
                // items[1] holds the metric rows. With zero or one block the list stays empty, but
                // the summary rows below are still filled.
                if (result.items != null && result.items.Count > 1)
                {
                    // _index pairs the n-th domain descriptor with the n-th metric row. It
                    // advances once per descriptor, so the list length always equals the
                    // descriptor count in items[0].
                    var _index = 0;
                    foreach (var _dataItem in result.items.FirstOrDefault())
                    {
                        // Only the first element of each descriptor is read, as a dynamic value
                        // with name and domainId members. A null descriptor yields empty name and
                        // id strings, and the item is still added.
                        dynamic _value = _dataItem != null ? _dataItem.FirstOrDefault() : null;
                        var _item = new BaiduTongjiResponse.ReturnVisitedDomainsResultItemModel
                        {
                            visit_domain = _value?.name + "",
                            domainId = _value?.domainId + ""
                        };

                        // ElementAtOrDefault returns null instead of throwing when items[1] has
                        // fewer rows than items[0]. For example, with three descriptors and two
                        // metric rows, the third domain gets only its name and id.
                        var _list = result.items.ElementAtOrDefault(1)?.ElementAtOrDefault(_index);

                        // Without a matching metric row, the metric fields keep their initial
                        // values, while visit_domain and domainId are still set.
                        if (_list != null)
                        {
                            // An out-of-range column index yields null, and appending "" turns
                            // that into an empty string instead of throwing.
                            _item.pv_count = _list.ElementAtOrDefault(_pvCountIndex) + "";
                            _item.pv_ratio = _list.ElementAtOrDefault(_pvRatioIndex) + "";
                            _item.visit_count = _list.ElementAtOrDefault(_visitCountIndex) + "";
                            _item.visitor_count = _list.ElementAtOrDefault(_visitorCountIndex) + "";
                            _item.new_visitor_count = _list.ElementAtOrDefault(_newVisitorCountIndex) + "";
                            _item.new_visitor_ratio = _list.ElementAtOrDefault(_newVisitorRatioIndex) + "";
                            _item.ip_count = _list.ElementAtOrDefault(_ipCountIndex) + "";
                            _item.average_stay_time = _list.ElementAtOrDefault(_averageStayTimeIndex) + "";
                            _item.avg_visit_pages = _list.ElementAtOrDefault(_avgVisitPagesIndex) + "";
                            _item.session_bounce_ratio = _list.ElementAtOrDefault(_sessionBounceRatioIndex) + "";
                        }

                        _result.list.Add(_item);

                        _index++;
                    }
                }

                var _pageSum = result.pageSum;
                if (_pageSum != null)
                {
                    // The label and id are fixed values, set whenever pageSum exists, even if it
                    // holds no rows.
                    _result.pageSum.visit_domain = "当前汇总";
                    _result.pageSum.domainId = "pageVisitedDomainsSum";

                    // Only the first row of pageSum is used, and its columns are read with the
                    // same indexes as the domain rows.
                    var _dataItem = _pageSum.FirstOrDefault();
                    if (_dataItem != null)
                    {
                        _result.pageSum.pv_count = (_dataItem.ElementAtOrDefault(_pvCountIndex) ?? "") + "";
                        _result.pageSum.pv_ratio = (_dataItem.ElementAtOrDefault(_pvRatioIndex) ?? "") + "";
                        _result.pageSum.visit_count = (_dataItem.ElementAtOrDefault(_visitCountIndex) ?? "") + "";
                        _result.pageSum.visitor_count = (_dataItem.ElementAtOrDefault(_visitorCountIndex) ?? "") + "";
                        _result.pageSum.new_visitor_count = (_dataItem.ElementAtOrDefault(_newVisitorCountIndex) ?? "") + "";
                        _result.pageSum.new_visitor_ratio = (_dataItem.ElementAtOrDefault(_newVisitorRatioIndex) ?? "") + "";
                        _result.pageSum.ip_count = (_dataItem.ElementAtOrDefault(_ipCountIndex) ?? "") + "";
                        _result.pageSum.average_stay_time = (_dataItem.ElementAtOrDefault(_averageStayTimeIndex) ?? "") + "";
                        _result.pageSum.avg_visit_pages = (_dataItem.ElementAtOrDefault(_avgVisitPagesIndex) ?? "") + "";
                        _result.pageSum.session_bounce_ratio = (_dataItem.ElementAtOrDefault(_sessionBounceRatioIndex) ?? "") + "";
                    }
                }

                var _sum = result.sum;
                if (_sum != null)
                {
                    // The overall summary mirrors the page summary but reads result.sum and uses
                    // its own fixed label and id.
                    _result.sum.visit_domain = "汇总";
                    _result.sum.domainId = "visitedDomainsSum";

                    // If sum is present but empty, only the label and id are set and the metric
                    // fields stay at their initial values.
                    var _dataItem = _sum.FirstOrDefault();
                    if (_dataItem != null)
                    {
                        _result.sum.pv_count = (_dataItem.ElementAtOrDefault(_pvCountIndex) ?? "") + "";
                        _result.sum.pv_ratio = (_dataItem.ElementAtOrDefault(_pvRatioIndex) ?? "") + "";
                        _result.sum.visit_count = (_dataItem.ElementAtOrDefault(_visitCountIndex) ?? "") + "";
                        _result.sum.visitor_count = (_dataItem.ElementAtOrDefault(_visitorCountIndex) ?? "") + "";
                        _result.sum.new_visitor_count = (_dataItem.ElementAtOrDefault(_newVisitorCountIndex) ?? "") + "";
                        _result.sum.new_visitor_ratio = (_dataItem.ElementAtOrDefault(_newVisitorRatioIndex) ?? "") + "";
                        _result.sum.ip_count = (_dataItem.ElementAtOrDefault(_ipCountIndex) ?? "") + "";
                        _result.sum.average_stay_time = (_dataItem.ElementAtOrDefault(_averageStayTimeIndex) ?? "") + "";
                        _result.sum.avg_visit_pages = (_dataItem.ElementAtOrDefault(_avgVisitPagesIndex) ?? "") + "";
                        _result.sum.session_bounce_ratio = (_dataItem.ElementAtOrDefault(_sessionBounceRatioIndex) ?? "") + "";
                    }
                }
            }

            // The returned object is newly built here.
            return _result;
        }
    }
}
