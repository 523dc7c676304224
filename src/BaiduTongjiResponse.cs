/*
 * Declares plain data shapes for report payloads, all nested inside one container class that has
 * no members of its own. Most report groups come as a pair. A Get… envelope wraps a result whose
 * fields holds column names and whose items holds rows as nested lists. A Return… shape holds the
 * same figures as named string properties on one item type, and reduces pageSum and sum to single
 * rows. No type here converts one form into the other; they are linked only by the column names in
 * the documented field lists matching the item property names. There is no behaviour, validation
 * or shared state, only auto-properties.
 */
namespace Lanravia
{
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// Holds nothing itself and only scopes the nested types. Callers therefore write
    /// BaiduTongjiResponse.FromType and similar, and short names here cannot clash with other types
    /// in the namespace.
    /// </summary>
    public class BaiduTongjiResponse
    {
        #region

        #region Entry Pages

        /// <summary>
        /// Outer envelope with one member. Its result property has no initializer, so it stays null
        /// until assigned. A payload without a result key leaves it null, and any reader must check
        /// it before reaching the rows.
        /// </summary>
        [Serializable]
        public class GetEntryPagesResponseBodyData
        {
            public GetEntryPagesResultModel result { get; set; }
        }

        /// <summary>
        /// Column-oriented raw result. fields names the columns, and items nests three list levels
        /// deep with object cells, so one cell can arrive as text or as a number. pageSum and sum
        /// are two levels of strings, one level shallower than items.
        /// </summary>
        [Serializable]
        public class GetEntryPagesResultModel
        {
            public List<string> timeSpan { get; set; }

            public long total { get; set; }

            public long offset { get; set; }

            public List<List<string>> pageSum { get; set; }

            public List<List<string>> sum { get; set; }

            public List<string> fields { get; set; }

            /// <summary>
            /// Cells are typed object, so their runtime type depends on how the payload was read. A
            /// cell taken from a JSON number may not be a string, and a direct cast to string would
            /// then fail; Convert.ToString handles either kind.
            /// </summary>
            public List<List<List<object>>> items { get; set; }
        }

        /// <summary>
        /// Flattened counterpart of the raw result. pageSum and sum each shrink from nested string
        /// lists to a single item object, and list carries one item per row. timeSpan and fields
        /// have no place here, so they are dropped in this form.
        /// </summary>
        [Serializable]
        public class ReturnEntryPagesModel
        {

            /// <summary>
            /// Uses the same long type as the raw result's total, so the value can be copied across
            /// without conversion or range checks; the same holds for offset below.
            /// </summary>
            public long total { get; set; }


            public long offset { get; set; }


            public ReturnEntryPagesResultItemModel pageSum { get; set; }


            public ReturnEntryPagesResultItemModel sum { get; set; }


            public List<ReturnEntryPagesResultItemModel> list { get; set; }
        }

        /// <summary>
        /// Does not share the common metric set used by most other items. It has out_pv_count and
        /// no pv_count or pv_ratio. Every figure, counts and ratios alike, is a string, so sorting
        /// needs a parse first: compared as text, "10" sorts before "9" because '1' is below '9'.
        /// </summary>
        [Serializable]
        public class ReturnEntryPagesResultItemModel
        {
            public string pageId { get; set; }
            public string visit_page_url { get; set; }
            public string visit_count { get; set; }
            public string visitor_count { get; set; }
            public string new_visitor_count { get; set; }
            public string new_visitor_ratio { get; set; }
            public string ip_count { get; set; }
            public string bounce_ratio { get; set; }
            public string avg_visit_time { get; set; }
            public string avg_visit_pages { get; set; }
            public string trans_count { get; set; }
            public string trans_ratio { get; set; }
            public string out_pv_count { get; set; }
        }

        #endregion

        #region All Sources
        [Serializable]
        public class GetAllSourcesResponseBodyData
        {
            public GetAllSourcesResultModel result { get; set; }
        }

        /// <summary>
        /// Has no offset property, unlike most result models in this file. An offset key in the
        /// payload has nowhere to bind and is ignored by a default name-based deserializer.
        /// </summary>
        [Serializable]
        public class GetAllSourcesResultModel
        {
            public List<string> timeSpan { get; set; }

            public long total { get; set; }

            public List<List<string>> pageSum { get; set; }

            public List<List<string>> sum { get; set; }

            public List<string> fields { get; set; }

            public List<List<List<object>>> items { get; set; }
        }

        /// <summary>
        /// Also lacks offset, matching its raw counterpart, so this report carries only total
        /// alongside the rows and summary items.
        /// </summary>
        [Serializable]
        public class ReturnAllSourcesModel
        {

            public long total { get; set; }


            public ReturnAllSourcesResultItemModel pageSum { get; set; }


            public ReturnAllSourcesResultItemModel sum { get; set; }


            public List<ReturnAllSourcesResultItemModel> list { get; set; }
        }

        /// <summary>
        /// Leads with source_type_title and source_type_source, then the shared metric set from
        /// pv_count through trans_ratio. The country, province, external link, search engine and
        /// search keyword items repeat that same set.
        /// </summary>
        [Serializable]
        public class ReturnAllSourcesResultItemModel
        {
            public string source_type_title { get; set; }
            public string source_type_source { get; set; }
            public string pv_count { get; set; }
            public string pv_ratio { get; set; }
            public string visit_count { get; set; }
            public string visitor_count { get; set; }
            public string new_visitor_count { get; set; }
            public string new_visitor_ratio { get; set; }
            public string ip_count { get; set; }
            public string bounce_ratio { get; set; }
            public string avg_visit_time { get; set; }
            public string avg_visit_pages { get; set; }
            public string trans_count { get; set; }
            public string trans_ratio { get; set; }
        }

        #endregion

        #region Visited Domains

        [Serializable]
        public class GetVisitedDomainsResponseBodyData
        {
            public GetVisitedDomainsResultModel result { get; set; }
        }

        /// <summary>
        /// Member-for-member identical to the entry-page result model. Because it is a separate
        /// type, a change to one does not carry over to the others, and each must be edited on its
        /// own.
        /// </summary>
        [Serializable]
        public class GetVisitedDomainsResultModel
        {
            public List<string> timeSpan { get; set; }

            public long total { get; set; }

            public long offset { get; set; }

            public List<List<string>> pageSum { get; set; }

            public List<List<string>> sum { get; set; }

            public List<string> fields { get; set; }

            public List<List<List<object>>> items { get; set; }
        }

        /// <summary>
        /// Same layout as the other flattened report models: total and offset copied as long
        /// values, pageSum and sum as single items, and list for the rows.
        /// </summary>
        [Serializable]
        public class ReturnVisitedDomainsModel
        {

            public long total { get; set; }


            public long offset { get; set; }


            public ReturnVisitedDomainsResultItemModel pageSum { get; set; }


            public ReturnVisitedDomainsResultItemModel sum { get; set; }


            public List<ReturnVisitedDomainsResultItemModel> list { get; set; }
        }

        /// <summary>
        /// Differs from the shared metric set. It has session_bounce_ratio and average_stay_time,
        /// and it lacks bounce_ratio, avg_visit_time, trans_count and trans_ratio. Code written for
        /// the other item types cannot assume those members here.
        /// </summary>
        [Serializable]
        public class ReturnVisitedDomainsResultItemModel
        {
            public string domainId { get; set; }
            public string visit_domain { get; set; }
            public string pv_count { get; set; }
            public string pv_ratio { get; set; }
            public string session_bounce_ratio { get; set; }
            public string visit_count { get; set; }
            public string visitor_count { get; set; }
            public string new_visitor_count { get; set; }
            public string new_visitor_ratio { get; set; }
            public string ip_count { get; set; }
            public string average_stay_time { get; set; }
            public string avg_visit_pages { get; set; }
        }
        #endregion

        #region Visited Pages

        [Serializable]
        public class GetVisitedPagesResponseBodyData
        {
            public GetVisitedPagesResultModel result { get; set; }
        }

        [Serializable]
        public class GetVisitedPagesResultModel
        {
            public List<string> timeSpan { get; set; }

            public long total { get; set; }

            public long offset { get; set; }

            public List<List<string>> pageSum { get; set; }

            public List<List<string>> sum { get; set; }

            public List<string> fields { get; set; }

            public List<List<List<object>>> items { get; set; }
        }

        [Serializable]
        public class ReturnVisitedPagesModel
        {
            public long total { get; set; }


            public long offset { get; set; }


            public ReturnVisitedPagesResultItemModel pageSum { get; set; }


            public ReturnVisitedPagesResultItemModel sum { get; set; }


            public List<ReturnVisitedPagesResultItemModel> list { get; set; }
        }

        /// <summary>
        /// A smaller, page-level set: exit_ratio is the only ratio, and stay time is named
        /// average_stay_time rather than avg_visit_time. All values remain strings, like everywhere
        /// else in this file.
        /// </summary>
        [Serializable]
        public class ReturnVisitedPagesResultItemModel
        {
            public string pageId { get; set; }
            public string visit_page_url { get; set; }
            public string pv_count { get; set; }
            public string visitor_count { get; set; }
            public string ip_count { get; set; }
            public string visit1_count { get; set; }
            public string outward_count { get; set; }
            public string exit_count { get; set; }
            public string average_stay_time { get; set; }
            public string exit_ratio { get; set; }
        }
        #endregion

        #region Region By Country

        [Serializable]
        public class GetRegionByCountryResponseBodyData
        {
            public GetRegionByCountryResultModel result { get; set; }
        }

        [Serializable]
        public class GetRegionByCountryResultModel
        {
            public List<string> timeSpan { get; set; }

            public long total { get; set; }

            public long offset { get; set; }

            public List<List<string>> pageSum { get; set; }

            public List<List<string>> sum { get; set; }

            public List<string> fields { get; set; }

            public List<List<List<object>>> items { get; set; }
        }

        [Serializable]
        public class ReturnRegionByCountryModel
        {

            public long total { get; set; }


            public long offset { get; set; }


            public ReturnRegionByCountryResultItemModel pageSum { get; set; }


            public ReturnRegionByCountryResultItemModel sum { get; set; }


            public List<ReturnRegionByCountryResultItemModel> list { get; set; }
        }

        /// <summary>
        /// visit_district_countryId and visit_district_title come before the shared metric set.
        /// Only these two leading properties set it apart from the province item.
        /// </summary>
        [Serializable]
        public class ReturnRegionByCountryResultItemModel
        {
            public string visit_district_countryId { get; set; }
            public string visit_district_title { get; set; }
            public string pv_count { get; set; }
            public string pv_ratio { get; set; }
            public string visit_count { get; set; }
            public string visitor_count { get; set; }
            public string new_visitor_count { get; set; }
            public string new_visitor_ratio { get; set; }
            public string ip_count { get; set; }
            public string bounce_ratio { get; set; }
            public string avg_visit_time { get; set; }
            public string avg_visit_pages { get; set; }
            public string trans_count { get; set; }
            public string trans_ratio { get; set; }
        }

        #endregion

        #region Region By Province

        [Serializable]
        public class GetRegionByProvinceResponseBodyData
        {
            public GetRegionByProvinceResultModel result { get; set; }
        }

        [Serializable]
        public class GetRegionByProvinceResultModel
        {
            public List<string> timeSpan { get; set; }

            public long total { get; set; }

            public long offset { get; set; }

            public List<List<string>> pageSum { get; set; }

            public List<List<string>> sum { get; set; }

            public List<string> fields { get; set; }

            public List<List<List<object>>> items { get; set; }
        }

        [Serializable]
        public class ReturnRegionByProvinceModel
        {

            public long total { get; set; }


            public long offset { get; set; }


            public ReturnRegionByProvinceResultItemModel pageSum { get; set; }


            public ReturnRegionByProvinceResultItemModel sum { get; set; }


            public List<ReturnRegionByProvinceResultItemModel> list { get; set; }
        }

        /// <summary>
        /// Keyed by visit_district_area where the country item uses visit_district_countryId. The
        /// title property has the same name in both, so shared display code can read the title but
        /// not the key.
        /// </summary>
        [Serializable]
        public class ReturnRegionByProvinceResultItemModel
        {
            public string visit_district_area { get; set; }
            public string visit_district_title { get; set; }
            public string pv_count { get; set; }
            public string pv_ratio { get; set; }
            public string visit_count { get; set; }
            public string visitor_count { get; set; }
            public string new_visitor_count { get; set; }
            public string new_visitor_ratio { get; set; }
            public string ip_count { get; set; }
            public string bounce_ratio { get; set; }
            public string avg_visit_time { get; set; }
            public string avg_visit_pages { get; set; }
            public string trans_count { get; set; }
            public string trans_ratio { get; set; }
        }
        #endregion

        #region External Links

        [Serializable]
        public class GetExternalLinksResponseBodyData
        {
            public GetExternalLinksResultModel result { get; set; }
        }

        [Serializable]
        public class GetExternalLinksResultModel
        {
            public List<string> timeSpan { get; set; }

            public long total { get; set; }

            public long offset { get; set; }

            public List<List<string>> pageSum { get; set; }

            public List<List<string>> sum { get; set; }

            public List<string> fields { get; set; }

            public List<List<List<object>>> items { get; set; }
        }

        [Serializable]
        public class ReturnExternalLinksModel
        {

            public long total { get; set; }


            public long offset { get; set; }


            public ReturnExternalLinksResultItemModel pageSum { get; set; }


            public ReturnExternalLinksResultItemModel sum { get; set; }


            public List<ReturnExternalLinksResultItemModel> list { get; set; }
        }

        /// <summary>
        /// source_link_title and source_link_domainId lead. Everything after them is the shared
        /// metric set, in the same order as the source and region items.
        /// </summary>
        [Serializable]
        public class ReturnExternalLinksResultItemModel
        {
            public string source_link_title { get; set; }
            public string source_link_domainId { get; set; }
            public string pv_count { get; set; }
            public string pv_ratio { get; set; }
            public string visit_count { get; set; }
            public string visitor_count { get; set; }
            public string new_visitor_count { get; set; }
            public string new_visitor_ratio { get; set; }
            public string ip_count { get; set; }
            public string bounce_ratio { get; set; }
            public string avg_visit_time { get; set; }
            public string avg_visit_pages { get; set; }
            public string trans_count { get; set; }
            public string trans_ratio { get; set; }
        }
        #endregion

        #region Latest Visitors

        [Serializable]
        public class GetLatestVisitorsResponseBodyData
        {
            public GetLatestVisitorsResultModel result { get; set; }
        }

        /// <summary>
        /// Carries no timeSpan, offset, pageSum or sum, only total, fields, items and a notice
        /// string. Code that treats this result like the other reports will find those members
        /// absent, not empty.
        /// </summary>
        [Serializable]
        public class GetLatestVisitorsResultModel
        {
            public long total { get; set; }
            public List<string> fields { get; set; }
            public List<List<List<object>>> items { get; set; }
            public string notice { get; set; }
        }

        /// <summary>
        /// Holds a single detail object under the key detail, with no other members. detail is null
        /// until assigned.
        /// </summary>
        [Serializable]
        public class GetLatestVisitorsResultListModel
        {
            public GetLatestVisitorsResultItemModel detail { get; set; }
        }

        /// <summary>
        /// Raw per-visitor detail. paths is a list of string lists, so the parts of one step have
        /// no names. The return detail model instead types each step as a VisitPath with time,
        /// stayDuration and path.
        /// </summary>
        [Serializable]
        public class GetLatestVisitorsResultItemModel
        {
            public string deviceType { get; set; }
            public string os { get; set; }
            public string color { get; set; }
            public string cookie { get; set; }
            public string visitorType { get; set; }
            public string isp { get; set; }
            public string language { get; set; }
            public string resolution { get; set; }
            public string userId { get; set; }
            public string browserType { get; set; }
            public string from_word { get; set; }
            public string ipStatus { get; set; }
            public string visitorFrequency { get; set; }
            public string java { get; set; }
            public string lastVisitTime { get; set; }
            /// <summary>
            /// The only nested object in the raw detail. Its type FromType is reused unchanged by
            /// the return models, so the raw and returned source information share one shape.
            /// </summary>
            public FromType fromType { get; set; }
            public string antiCode { get; set; }
            public List<List<string>> paths { get; set; }
            public string browser { get; set; }
            public string osType { get; set; }
            public string endPage { get; set; }
            public string visitorStatus { get; set; }
            public string flash { get; set; }
            public string accessPage { get; set; }
        }

        /// <summary>
        /// Shared by the raw detail, the return detail and the return item's source, so changing it
        /// affects every one of these shapes at once. Its property fromType differs from the class
        /// name only by case, which C# allows.
        /// </summary>
        [Serializable]
        public class FromType
        {
            public string fromType { get; set; }
            public string tip { get; set; }
            public string url { get; set; }
        }

        /// <summary>
        /// No offset, pageSum or sum here; the model holds only the total and the visitor rows.
        /// </summary>
        [Serializable]
        public class ReturnLatestVisitorsModel
        {

            public long total { get; set; }


            public List<ReturnLatestVisitorsResultItemModel> list { get; set; }
        }

        /// <summary>
        /// Top-level properties such as start_time, area, ip, visitorId and visit_pages sit beside
        /// a detail object. source reuses FromType, the same type detail.fromType uses, so both can
        /// hold the same value.
        /// </summary>
        [Serializable]
        public class ReturnLatestVisitorsResultItemModel
        {
            public ReturnLatestVisitorsResultItemDetailModel detail { get; set; }
            public string start_time { get; set; }
            public string area { get; set; }
            public FromType source { get; set; }
            public string access_page { get; set; }
            public string searchword { get; set; }
            public string ip { get; set; }
            public string visitorId { get; set; }
            public string visit_time { get; set; }
            public string visit_pages { get; set; }

            /// <summary>
            /// Repeats every member of the raw item model in the same order. The only difference is
            /// paths, which holds VisitPath objects instead of string lists, so copying the raw
            /// form across needs a conversion only for paths.
            /// </summary>
            public class ReturnLatestVisitorsResultItemDetailModel
            {
                public string deviceType { get; set; }
                public string os { get; set; }
                public string color { get; set; }
                public string cookie { get; set; }
                public string visitorType { get; set; }
                public string isp { get; set; }
                public string language { get; set; }
                public string resolution { get; set; }
                public string userId { get; set; }
                public string browserType { get; set; }
                public string from_word { get; set; }
                public string ipStatus { get; set; }
                public string visitorFrequency { get; set; }
                public string java { get; set; }
                public string lastVisitTime { get; set; }
                public FromType fromType { get; set; }
                public string antiCode { get; set; }
                public List<VisitPath> paths { get; set; }
                public string browser { get; set; }
                public string osType { get; set; }
                public string endPage { get; set; }
                public string visitorStatus { get; set; }
                public string flash { get; set; }
                public string accessPage { get; set; }
            }

            /// <summary>
            /// All three members are strings. time and stayDuration keep whatever text was supplied
            /// and need parsing before any arithmetic such as summing stay durations.
            /// </summary>
            [Serializable]
            public class VisitPath
            {
                public string time { get; set; }
                public string stayDuration { get; set; }
                public string path { get; set; }
            }
        }

        #endregion

        #region Search Engines

        [Serializable]
        public class GetSearchEnginesResponseBodyData
        {
            public GetSearchEnginesResultModel result { get; set; }
        }

        [Serializable]
        public class GetSearchEnginesResultModel
        {
            public List<string> timeSpan { get; set; }

            public long total { get; set; }

            public long offset { get; set; }

            public List<List<string>> pageSum { get; set; }

            public List<List<string>> sum { get; set; }

            public List<string> fields { get; set; }

            public List<List<List<object>>> items { get; set; }
        }

        [Serializable]
        public class ReturnSearchEnginesModel
        {

            public long total { get; set; }


            public long offset { get; set; }


            public ReturnSearchEnginesResultItemModel pageSum { get; set; }


            public ReturnSearchEnginesResultItemModel sum { get; set; }


            public List<ReturnSearchEnginesResultItemModel> list { get; set; }
        }

        /// <summary>
        /// Four descriptive properties lead: title, source, url and engineId. The shared metric set
        /// follows unchanged.
        /// </summary>
        [Serializable]
        public class ReturnSearchEnginesResultItemModel
        {
            public string source_engine_title { get; set; }
            public string source_engine_source { get; set; }
            public string source_engine_url { get; set; }
            public string source_engine_engineId { get; set; }
            public string pv_count { get; set; }
            public string pv_ratio { get; set; }
            public string visit_count { get; set; }
            public string visitor_count { get; set; }
            public string new_visitor_count { get; set; }
            public string new_visitor_ratio { get; set; }
            public string ip_count { get; set; }
            public string bounce_ratio { get; set; }
            public string avg_visit_time { get; set; }
            public string avg_visit_pages { get; set; }
            public string trans_count { get; set; }
            public string trans_ratio { get; set; }
        }
        #endregion

        #region Search Keywords

        [Serializable]
        public class GetSearchKeywordsResponseBodyData
        {
            public GetSearchKeywordsResultModel result { get; set; }
        }

        [Serializable]
        public class GetSearchKeywordsResultModel
        {
            public List<string> timeSpan { get; set; }

            public long total { get; set; }

            public long offset { get; set; }

            public List<List<string>> pageSum { get; set; }

            public List<List<string>> sum { get; set; }

            public List<string> fields { get; set; }

            public List<List<List<object>>> items { get; set; }
        }

        [Serializable]
        public class ReturnSearchKeywordsModel
        {

            public long total { get; set; }


            public long offset { get; set; }


            public ReturnSearchKeywordsResultItemModel pageSum { get; set; }


            public ReturnSearchKeywordsResultItemModel sum { get; set; }


            public List<ReturnSearchKeywordsResultItemModel> list { get; set; }
        }

        /// <summary>
        /// The keyword appears in three name forms, visit_district_name, visit_district_encodeName
        /// and visit_district_gbkName, all plain strings. No type here converts between them, so
        /// each must be filled on its own.
        /// </summary>
        [Serializable]
        public class ReturnSearchKeywordsResultItemModel
        {
            public string visit_district_keywordId { get; set; }
            public string visit_district_encodeName { get; set; }
            public string visit_district_name { get; set; }
            public string visit_district_gbkName { get; set; }
            public string pv_count { get; set; }
            public string pv_ratio { get; set; }
            public string visit_count { get; set; }
            public string visitor_count { get; set; }
            public string new_visitor_count { get; set; }
            public string new_visitor_ratio { get; set; }
            public string ip_count { get; set; }
            public string bounce_ratio { get; set; }
            public string avg_visit_time { get; set; }
            public string avg_visit_pages { get; set; }
            public string trans_count { get; set; }
            public string trans_ratio { get; set; }
        }
        #endregion

        #region Overview

        [Serializable]
        public class GetOverviewResponseBodyData
        {
            public GetOverviewModel result { get; set; }
        }

        /// <summary>
        /// Unlike the report results, the innermost cells of items are strings rather than objects.
        /// There is no total, offset, pageSum or sum, only timeSpan, fields and items.
        /// </summary>
        [Serializable]
        public class GetOverviewModel
        {
            public List<string> timeSpan { get; set; }
            public List<string> fields { get; set; }
            /// <summary>
            /// Binding a JSON number into these string cells only works with a deserializer that
            /// converts numbers to text. One that doesn't would fail on such a value instead of
            /// leaving it as an object.
            /// </summary>
            public List<List<List<string>>> items { get; set; }
        }

        /// <summary>
        /// One row of the overview. Date is the only non-string member and is not among the six
        /// listed fields. The six string properties follow those field names in the listed order.
        /// </summary>
        [Serializable]
        public class ReturnOverviewModel
        {
            /// <summary>
            /// "fields": 
            /// [
            ///    "pv_count", #PV
            ///    "visitor_count", #访客数
            ///    "ip_count", #IP数
            ///    "bounce_ratio", #跳出率
            ///    "avg_visit_time", #平均访问时长
            ///    "trans_count" #转化次数
            /// ]
            /// </summary>
            public DateTime Date { get; set; }
            public string pv_count { get; set; }
            public string visitor_count { get; set; }
            public string ip_count { get; set; }
            public string bounce_ratio { get; set; }
            public string avg_visit_time { get; set; }
            public string trans_count { get; set; }
        }

        /// <summary>
        /// 网站列表
        /// </summary>
        [Serializable]
        public class GetSiteListResponseBodyData
        {
            /// <summary>
            /// Unlike every other envelope here, there is no result wrapper: the site records sit
            /// directly in list, so readers reach rows one level higher.
            /// </summary>
            public List<GetSiteListModel> list { get; set; }
        }

        /// <summary>
        /// More strongly typed than most of this file: site_id is long and status is int.
        /// create_time stays a string, so no date parsing happens when the record is bound.
        /// </summary>
        [Serializable]
        public class GetSiteListModel
        {
            public long site_id { get; set; }
            public string domain { get; set; }
            public int status { get; set; }
            public string create_time { get; set; }
        }

        /// <summary>
        ///     地域分布概况
        /// </summary>
        [Serializable]
        public class GetLocationOverviewResponseBodyData
        {
            public GetLocationOverviewModel result { get; set; }
        }

        /// <summary>
        /// Has no timeSpan and holds string cells three levels deep. The return model below keeps
        /// only three columns per region: title, pv_count and ratio.
        /// </summary>
        [Serializable]
        public class GetLocationOverviewModel
        {
            public List<string> fields { get; set; }
            public List<List<List<string>>> items { get; set; }
        }

        [Serializable]
        public class ReturnLocationOverviewModel
        {
            /// <summary>
            /// "fields":
            /// [
            ///      "simple_district_title", #地域名（本地化）
            ///      "pv_count", #浏览量（PV）
            ///      "ratio" #占比
            /// ]
            /// </summary>
            public string simple_district_title { get; set; }
            public string pv_count { get; set; }
            public string ratio { get; set; }
        }

        /// <summary>
        /// 获取访客来源（概况）
        /// </summary>
        [Serializable]
        public class GetOverviewSourceResponseBodyData
        {
            public GetOverviewSourceResultModel result { get; set; }
        }

        /// <summary>
        /// Five sections of two kinds. sourceSite, word, landingPage and visitPage use the generic
        /// fields and items table, while visitType is a fixed pair of visitor records with named
        /// properties.
        /// </summary>
        [Serializable]
        public class GetOverviewSourceResultModel
        {
            public GetOverviewSourceModel sourceSite { get; set; }
            public GetOverviewSourceModel word { get; set; }
            public GetOverviewSourceModel landingPage { get; set; }
            public GetOverviewSourceModel visitPage { get; set; }
            public GetOverviewSourceVisitTypeModel visitType { get; set; }
        }

        /// <summary>
        /// Here items is only two levels deep, with one inner list per row. That is one level
        /// shallower than the report results, so row-reading code from those cannot be reused
        /// unchanged.
        /// </summary>
        [Serializable]
        public class GetOverviewSourceModel
        {
            public List<string> fields { get; set; }
            public List<List<string>> items { get; set; }
        }

        [Serializable]
        public class GetOverviewSourceVisitTypeModel
        {
            /// <summary>
            /// newVisitor and oldVisitor are separate properties, so the two groups are reached by
            /// name rather than by row position. Either one stays null if its key is missing.
            /// </summary>
            public GetOverviewSourceVisitorModel newVisitor { get; set; }
            public GetOverviewSourceVisitorModel oldVisitor { get; set; }
        }

        /// <summary>
        /// Six string figures for one visitor group, including ratio, kept as text like every other
        /// figure in this file.
        /// </summary>
        [Serializable]
        public class GetOverviewSourceVisitorModel
        {
            public string pv_count { get; set; }
            public string visitor_count { get; set; }
            public string bounce_ratio { get; set; }
            public string avg_visit_time { get; set; }
            public string avg_visit_pages { get; set; }
            public string ratio { get; set; }
        }

        /// <summary>
        /// 访客来源（概况返回模型）
        /// </summary>
        [Serializable]
        public class ReturnOverviewSourceModel
        {
            /// <summary>
            /// "fields": [
            ///     "simple_source_site_title", #来源网站
            ///     "pv_count", #浏览量（PV）
            ///     "ratio" #占比
            /// ],
            /// </summary>
            public List<ReturnOverviewSourceItemModel> sourceSite { get; set; }
            /// <summary>
            /// "fields": [
            ///     "simple_source_site_title", #来源网站
            ///     "pv_count", #浏览量（PV）
            ///     "ratio" #占比
            /// ],
            /// </summary>
            public List<ReturnOverviewSourceItemModel> word { get; set; }
            /// <summary>
            /// "fields": [
            ///     "simple_landingpage_title", #入口页面
            ///     "pv_count", #浏览量（PV）
            ///     "ratio" #占比
            /// ]
            /// </summary>
            public List<ReturnOverviewSourceItemModel> landingPage { get; set; }
            /// <summary>
            /// "fields": [
            ///     "simple_visitpage_title", #访问页面
            ///     "pv_count", #浏览量（PV）
            ///     "ratio" #占比
            /// ]
            /// </summary>
            public List<ReturnOverviewSourceItemModel> visitPage { get; set; }
            /// <summary>
            /// "fields": [
            ///     "visit_type_type", #访客类型
            ///     "pv_count", #浏览量（PV）
            ///     "visitor_count", #访客数
            ///     "bounce_ratio", #跳出率
            ///     "avg_visit_time", #平均访问时长
            ///     "avg_visit_pages", //访问页面数
            ///     "ratio" #占比
            /// ]
            /// </summary>
            public GetOverviewSourceVisitTypeModel visitType { get; set; }
        }

        /// <summary>
        /// One title property stands in for each table's differing first column, such as
        /// simple_source_site_title or simple_landingpage_title. That lets one item type serve all
        /// four lists, while visitType keeps the raw two-record model.
        /// </summary>
        [Serializable]
        public class ReturnOverviewSourceItemModel
        {
            public string title { get; set; }
            public string pv_count { get; set; }
            public string ratio { get; set; }
        }
        #endregion

        #region Trend Analysis

        [Serializable]
        public class GetTrendAnalysisResponseBodyData
        {
            public GetTrendAnalysisResultModel result { get; set; }
        }

        /// <summary>
        /// Same seven members as the other report results. items holds object cells, so the
        /// conversion notes on the entry-page result apply here too.
        /// </summary>
        [Serializable]
        public class GetTrendAnalysisResultModel
        {
            public List<string> timeSpan { get; set; }

            public long total { get; set; }

            public long offset { get; set; }

            public List<List<string>> pageSum { get; set; }

            public List<List<string>> sum { get; set; }

            public List<string> fields { get; set; }

            public List<List<List<object>>> items { get; set; }
        }

        [Serializable]
        public class ReturnTrendAnalysisModel
        {

            public long total { get; set; }


            public long offset { get; set; }


            public ReturnTrendAnalysisResultItemModel pageSum { get; set; }


            public ReturnTrendAnalysisResultItemModel sum { get; set; }


            public List<ReturnTrendAnalysisResultItemModel> list { get; set; }
        }

        /// <summary>
        /// Leads with simple_date_title, so each row is keyed by a date label kept as text. It
        /// extends the shared metric set with avg_trans_cost, income, profit and roi, which no
        /// other item type in this file has.
        /// </summary>
        [Serializable]
        public class ReturnTrendAnalysisResultItemModel
        {
            public string simple_date_title { get; set; }
            public string pv_count { get; set; }
            public string pv_ratio { get; set; }
            public string visit_count { get; set; }
            public string visitor_count { get; set; }
            public string new_visitor_count { get; set; }
            public string new_visitor_ratio { get; set; }
            public string ip_count { get; set; }
            public string bounce_ratio { get; set; }
            public string avg_visit_time { get; set; }
            public string avg_visit_pages { get; set; }
            public string trans_count { get; set; }
            public string trans_ratio { get; set; }
            public string avg_trans_cost { get; set; }
            public string income { get; set; }
            public string profit { get; set; }
            public string roi { get; set; }
        }
        #endregion

        #endregion
    }
}
