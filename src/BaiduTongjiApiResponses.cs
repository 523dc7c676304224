using System.Collections.Generic;

namespace Lanravia
{
    /// <summary>
    /// 统计服务api通用响应属性
    /// </summary>
    public class BaiduTongjiCommonResponse
    {
        /// <summary>
        /// 获取account_type信息
        /// </summary>
        public class GetAccountTypeResultModel
        {
            /// <summary>
            /// 帐户类型
            /// </summary>
            public int? accountType { get; set; }
        }
        /// <summary>
        /// 获取域名列表
        /// </summary>
        public class GetSitesResultModel
        {
            /// <summary>
            /// 网站标识
            /// </summary>
            public int? siteId { get; set; }
            /// <summary>
            /// 网站域名
            /// </summary>
            public string domain { get; set; }
            /// <summary>
            /// 网站显示域名
            /// </summary>
            public string showDomain { get; set; }
            /// <summary>
            /// 网站检索状态
            /// </summary>
            public string status { get; set; }
            /// <summary>
            /// 网站备注
            /// </summary>
            public string remark { get; set; }
        }
        /// <summary>
        /// 添加域名
        /// </summary>
        public class AddSiteResultModel
        {
            /// <summary>
            /// 网站标识
            /// </summary>
            public int? siteId { get; set; }
        }
        /// <summary>
        /// 获取数据更新时间
        /// </summary>
        public class GetTimeTraffSiteResultModel
        {
            /// <summary>
            /// 网站域名
            /// </summary>
            public string domain { get; set; }
            /// <summary>
            /// 网站总记录数
            /// </summary>
            public int? totalCount { get; set; }
            /// <summary>
            /// 网站实时记录数
            /// </summary>
            public int? realtimeCount { get; set; }
            /// <summary>
            /// 用户统计的昨日数据
            /// </summary>
            public int? datesumCount { get; set; }
            /// <summary>
            /// 流量来源统计的昨日数据
            /// </summary>
            public int? datesumSourceCount { get; set; }
            /// <summary>
            /// 最近更新时间
            /// </summary>
            public int? lastUpdateTime { get; set; }
            /// <summary>
            /// 当前时间
            /// </summary>
            public int? now { get; set; }
        }
    }
    /// <summary>
    /// 数据趋势（趋势分析）
    /// </summary>
    public class BaiduTongjiTrendResponse
    {
        /// <summary>
        /// 获取趋势数据时间纬度图表
        /// </summary>
        public class GetTimeTrendResultModel
        {
            /// <summary>
            /// 字段标题（中文）
            /// </summary>
            public List<string> titles { get; set; }
            /// <summary>
            /// 字段英文标题
            /// </summary>
            public List<string> fields { get; set; }
            /// <summary>
            /// 数据（二维数组）
            /// </summary>
            public List<List<object>> result { get; set; }
        }
    }
    /// <summary>
    /// 访客地区
    /// </summary>
    public class BaiduTongjiAreaResponse
    {
        /// <summary>
        /// 访客地区分析
        /// </summary>
        public class GetAreaFromToResultModel
        {
            /// <summary>
            /// 字段标题（中文）
            /// </summary>
            public List<string> titles { get; set; }
            /// <summary>
            /// 字段英文标题
            /// </summary>
            public List<string> fields { get; set; }
            /// <summary>
            /// 数据（二维数组）
            /// </summary>
            public List<List<object>> result { get; set; }
        }
    }
    /// <summary>
    /// 来源分析
    /// </summary>
    public class BaiduTongjiSourceResponse
    {
        /// <summary>
        /// 来源分析概况
        /// </summary>
        public class GetSourceAllResultModel
        {
            /// <summary>
            /// 字段标题（中文）
            /// </summary>
            public List<string> titles { get; set; }
            /// <summary>
            /// 字段英文标题
            /// </summary>
            public List<string> fields { get; set; }
            /// <summary>
            /// 数据（二维数组）
            /// </summary>
            public List<List<object>> result { get; set; }
        }
    }
    /// <summary>
    /// 搜索引擎
    /// </summary>
    public class BaiduTongjiEngineResponse
    {
        /// <summary>
        /// 搜索词pv抓取内容
        /// </summary>
        public class GetEngineSearchWordPvResultModel
        {
            /// <summary>
            /// body
            /// </summary>
            public BodyModel body { get; set; }

            /// <summary>
            /// body
            /// </summary>
            public class BodyModel
            {
                /// <summary>
                /// 表格数据
                /// </summary>
                public TableResultModel result { get; set; }
            }

            /// <summary>
            /// 表格数据
            /// </summary>
            public class TableResultModel
            {
                /// <summary>
                /// 表信息容器
                /// </summary>
                public TableConfigPanelModel configPanelTable { get; set; }
            }

            /// <summary>
            /// 表信息容器
            /// </summary>
            public class TableConfigPanelModel
            {
                /// <summary>
                /// 表信息
                /// </summary>
                public TableInfoResultModel info { get; set; }
            }

            /// <summary>
            /// 表信息
            /// </summary>
            public class TableInfoResultModel
            {
                /// <summary>
                /// 表信息对象
                /// </summary>
                public TableInfoObjModel obj { get; set; }
                /// <summary>
                /// 表信息字符
                /// </summary>
                public string str { get; set; }
            }

            /// <summary>
            /// 表信息对象
            /// </summary>
            public class TableInfoObjModel
            {
                /// <summary>
                /// 图表id
                /// </summary>
                public int chartId { get; set; }
                /// <summary>
                /// 数据类型
                /// </summary>
                public int dataType { get; set; }
                /// <summary>
                /// 表标题（全部搜索词）
                /// </summary>
                public string displayName { get; set; }
                /// <summary>
                /// 表头
                /// </summary>
                public List<string> header { get; set; }
                /// <summary>
                /// 表数据
                /// </summary>
                public List<List<string>> items { get; set; }
                /// <summary>
                /// 表id
                /// </summary>
                public string tableId { get; set; }
                /// <summary>
                /// 总条数
                /// </summary>
                public int total { get; set; }
            }
        }

        /// <summary>
        /// 新搜索词来源分析内容
        /// </summary>
        public class GetEngineSearchWordFromResultModel
        {
            /// <summary>
            /// body
            /// </summary>
            public BodyModel body { get; set; }

            /// <summary>
            /// body
            /// </summary>
            public class BodyModel
            {
                /// <summary>
                /// 表格数据
                /// </summary>
                public TableResultModel result { get; set; }
            }

            /// <summary>
            /// 表格数据
            /// </summary>
            public class TableResultModel
            {
                /// <summary>
                /// 表信息容器
                /// </summary>
                public TableConfigPanelModel configPanelTable { get; set; }
            }

            /// <summary>
            /// 表信息容器
            /// </summary>
            public class TableConfigPanelModel
            {
                /// <summary>
                /// 表信息
                /// </summary>
                public TableInfoResultModel info { get; set; }
            }

            /// <summary>
            /// 表信息
            /// </summary>
            public class TableInfoResultModel
            {
                /// <summary>
                /// 表信息对象
                /// </summary>
                public TableInfoObjModel obj { get; set; }
                /// <summary>
                /// 表信息字符
                /// </summary>
                public string str { get; set; }
            }

            /// <summary>
            /// 表信息对象
            /// </summary>
            public class TableInfoObjModel
            {
                /// <summary>
                /// 筛选数据
                /// </summary>
                public MetricsModel metrics { get; set; }
            }

            /// <summary>
            /// 筛选数据
            /// </summary>
            public class MetricsModel
            {
                /// <summary>
                /// 标题（搜索来源）
                /// </summary>
                public string name { get; set; }
                /// <summary>
                /// 筛选数据
                /// </summary>
                public List<MetricsItemModel> items { get; set; }
            }

            /// <summary>
            /// 筛选数据
            /// </summary>
            public class MetricsItemModel
            {
                /// <summary>
                /// 渠道名称
                /// </summary>
                public string name { get; set; }
                /// <summary>
                /// 值
                /// </summary>
                public string id { get; set; }
            }
        }
        /// <summary>
        /// 百度关键词排名1
        /// </summary>
        public class GetEngineSearchWordForwardResultModel
        {
            /// <summary>
            /// 数据
            /// </summary>
            public DataModel data { get; set; }

            /// <summary>
            /// 数据
            /// </summary>
            public class DataModel
            {
                /// <summary>
                /// 表格数据
                /// </summary>
                public TableResultModel result { get; set; }
            }

            /// <summary>
            /// 表格数据
            /// </summary>
            public class TableResultModel
            {
                /// <summary>
                /// 表格数据
                /// </summary>
                public TableModel table { get; set; }
            }

            /// <summary>
            /// 表格数据
            /// </summary>
            public class TableModel
            {
                /// <summary>
                /// 表格数据项
                /// </summary>
                public List<TableItemModel> items { get; set; }
                /// <summary>
                /// 表头
                /// </summary>
                public List<string> subhead { get; set; }
                /// <summary>
                /// 表格数据项总数
                /// </summary>
                public int total { get; set; }
            }

            /// <summary>
            /// 表格数据项
            /// </summary>
            public class TableItemModel
            {
                /// <summary>
                /// 标题（搜索词）
                /// </summary>
                public string name { get; set; }
                /// <summary>
                /// 搜索量
                /// </summary>
                public string searching { get; set; }
                /// <summary>
                /// 搜索词Id
                /// </summary>
                public string wid { get; set; }
            }
        }
        /// <summary>
        /// 百度关键词排名2
        /// </summary>
        public class GetEngineSearchWordBackwardResultModel
        {
            /// <summary>
            /// 数据
            /// </summary>
            public DataModel data { get; set; }

            /// <summary>
            /// 数据
            /// </summary>
            public class DataModel
            {
                /// <summary>
                /// 表格数据
                /// </summary>
                public TableResultModel result { get; set; }
            }

            /// <summary>
            /// 表格数据
            /// </summary>
            public class TableResultModel
            {
                /// <summary>
                /// 表格数据
                /// </summary>
                public TableModel table { get; set; }
            }

            /// <summary>
            /// 表格数据
            /// </summary>
            public class TableModel
            {
                /// <summary>
                /// 表格数据项
                /// </summary>
                public List<TableItemModel> items { get; set; }
                /// <summary>
                /// 默认表头
                /// </summary>
                public List<string> subhead { get; set; }
                /// <summary>
                /// 表格数据项总数
                /// </summary>
                public int total { get; set; }
            }

            /// <summary>
            /// 表格数据项
            /// </summary>
            public class TableItemModel
            {
                /// <summary>
                /// 历史排名（表头）
                /// </summary>
                public string search_date { get; set; }
                /// <summary>
                /// 搜索词数据
                /// </summary>
                public List<TableItemWordModel> words { get; set; }
            }

            /// <summary>
            /// 搜索词数据
            /// </summary>
            public class TableItemWordModel
            {
                /// <summary>
                /// 标题（搜索词）
                /// </summary>
                public string search_word { get; set; }
                /// <summary>
                /// 搜索词id
                /// </summary>
                public string wid { get; set; }
                /// <summary>
                /// 排名
                /// </summary>
                public string ranking { get; set; }
            }
        }
        /// <summary>
        /// 百度关键词获取地域
        /// </summary>
        public class GetEngineSearchWordAreaResultModel
        {
            /// <summary>
            /// body
            /// </summary>
            public BodyModel body { get; set; }

            /// <summary>
            /// body
            /// </summary>
            public class BodyModel
            {
                /// <summary>
                /// 表格数据
                /// </summary>
                public TableResultModel result { get; set; }
            }

            /// <summary>
            /// 表格数据
            /// </summary>
            public class TableResultModel
            {
                /// <summary>
                /// 表信息容器
                /// </summary>
                public TableConfigPanelModel configPanelTable { get; set; }
            }

            /// <summary>
            /// 表信息容器
            /// </summary>
            public class TableConfigPanelModel
            {
                /// <summary>
                /// 表信息
                /// </summary>
                public TableInfoResultModel info { get; set; }
            }

            /// <summary>
            /// 表信息
            /// </summary>
            public class TableInfoResultModel
            {
                /// <summary>
                /// 表信息对象
                /// </summary>
                public TableInfoObjModel obj { get; set; }
                /// <summary>
                /// 表信息字符
                /// </summary>
                public string str { get; set; }
            }

            /// <summary>
            /// 表信息对象
            /// </summary>
            public class TableInfoObjModel
            {
                /// <summary>
                /// 筛选数据
                /// </summary>
                public MetricsModel metrics { get; set; }
            }

            /// <summary>
            /// 筛选数据
            /// </summary>
            public class MetricsModel
            {
                /// <summary>
                /// 标题（地域）
                /// </summary>
                public string name { get; set; }
                /// <summary>
                /// 地域数据代号
                /// </summary>
                public List<MetricsItemModel> items { get; set; }
            }

            /// <summary>
            /// 地域数据代号
            /// </summary>
            public class MetricsItemModel
            {
                /// <summary>
                /// 地域名称
                /// </summary>
                public string name { get; set; }
                /// <summary>
                /// 地域代码
                /// </summary>
                public string id { get; set; }
                /// <summary>
                /// 地域拼音
                /// </summary>
                public string pname { get; set; }
            }
        }
    }
    /// <summary>
    /// 受访页面
    /// </summary>
    public class BaiduTongjiPageResponse
    {
        /// <summary>
        /// 手机受访页面域名明细列表
        /// </summary>
        public class GetWapVisitDomainItemResultModel
        {
            /// <summary>
            /// 页面访问量
            /// </summary>
            public string pv_count { get; set; }
            /// <summary>
            /// 浏览量占比
            /// </summary>
            public string pv_ratio { get; set; }
            /// <summary>
            /// 访问次数
            /// </summary>
            public string visit_count { get; set; }
            /// <summary>
            /// 访客数
            /// </summary>
            public string visitor_count { get; set; }
            /// <summary>
            /// 新访客数
            /// </summary>
            public string new_visitor_count { get; set; }
            /// <summary>
            /// 新访客比率
            /// </summary>
            public string new_visitor_ratio { get; set; }
            /// <summary>
            /// IP数
            /// </summary>
            public string ip_count { get; set; }
            /// <summary>
            /// 跳出率
            /// </summary>
            public string bounce_ratio { get; set; }
            /// <summary>
            /// 平均访问时间
            /// </summary>
            public string avg_visit_time { get; set; }
            /// <summary>
            /// 平均访问页数
            /// </summary>
            public string avg_visit_pages { get; set; }
            /// <summary>
            /// 转化次数
            /// </summary>
            public string trans_count { get; set; }
            /// <summary>
            /// 转化率
            /// </summary>
            public string trans_ratio { get; set; }
            /// <summary>
            /// 地域名
            /// </summary>
            public string visit_district_name { get; set; }
            /// <summary>
            /// 地域名 国标
            /// </summary>
            public string visit_district_gbkName { get; set; }
            /// <summary>
            /// 地域名 索引
            /// </summary>
            public string visit_district_keywordId { get; set; }
            /// <summary>
            /// 地域名 编码
            /// </summary>
            public string visit_district_encodeName { get; set; }
        }
    }

    /// <summary>
    /// 实时访客
    /// </summary>
    public class BaiduTongjiRealTimeResponse
    {
        /// <summary>
        /// 统计当前页信息
        /// </summary>
        public class GetRealtimeCountpagedataResultModel
        {
            /// <summary>
            /// 当前页面 访客数
            /// </summary>
            public string real_count_pv_count { get; set; }
            /// <summary>
            /// 当前页面 访客数 较前一天
            /// </summary>
            public string real_count_pv_compare_last { get; set; }
            /// <summary>
            /// 当前页面 新访客数
            /// </summary>
            public string real_count_visitor_count { get; set; }
            /// <summary>
            /// 当前页面 新访客数 较前一天
            /// </summary>
            public string real_count_visitor_compare_last { get; set; }
            /// <summary>
            /// 当前页面 老访客数
            /// </summary>
            public string real_count_oldvisitor_count { get; set; }
            /// <summary>
            /// 当前页面 老访客数 较前一天
            /// </summary>
            public string real_count_oldvisitor_compare_last { get; set; }
            /// <summary>
            /// 当前网站 总计站点访问次数
            /// </summary>
            public string real_count_visit_count { get; set; }
            /// <summary>
            /// 当前网站 总计站点访问次数 较前一天
            /// </summary>
            public string real_count_visit_compare_last { get; set; }
            /// <summary>
            /// 当前网站 总计站点访问数
            /// </summary>
            public string real_count_sitevisitor_count { get; set; }
            /// <summary>
            /// 当前网站 总计站点访问数 较前一天
            /// </summary>
            public string real_count_sitevisitor_compare_last { get; set; }
            /// <summary>
            /// 当前网站 总计站点新访客数
            /// </summary>
            public string real_count_newvisitor_count { get; set; }
            /// <summary>
            /// 当前网站 总计站点新访客数 较前一天
            /// </summary>
            public string real_count_newvisitor_compare_last { get; set; }
            /// <summary>
            /// 当前网站 总计站点老访客数
            /// </summary>
            public string real_count_sitevisitor_oldvisitor { get; set; }
            /// <summary>
            /// 当前网站 总计站点老访客数 较前一天
            /// </summary>
            public string real_count_sitevisitor_oldvisitor_compare_last { get; set; }
            /// <summary>
            /// 当前页面 IP数
            /// </summary>
            public string real_count_pv_ip { get; set; }
            /// <summary>
            /// 当前页面 跳出率
            /// </summary>
            public string real_count_bounce_ratio { get; set; }
            /// <summary>
            /// 当前页面 平均访问时长
            /// </summary>
            public string real_count_pv_avgtime { get; set; }
            /// <summary>
            /// 当前页面 平均访问时长 较前一天
            /// </summary>
            public string real_count_pv_avgtime_compare_last { get; set; }
            /// <summary>
            /// 当前网站 总计站点IP数
            /// </summary>
            public string real_count_ip { get; set; }
            /// <summary>
            /// 当前网站 总计站点IP数 较前一天
            /// </summary>
            public string real_count_ip_compare_last { get; set; }
            /// <summary>
            /// 当前网站 总计站点跳出率
            /// </summary>
            public string real_count_bounce2_ratio { get; set; }
            /// <summary>
            /// 当前网站 总计站点平均访问时长
            /// </summary>
            public string real_count_aatime { get; set; }
            /// <summary>
            /// 当前网站 总计站点平均访问时长 较前一天
            /// </summary>
            public string real_count_avgtime_compare_last { get; set; }
            /// <summary>
            /// 当前URL
            /// </summary>
            public string pv_url { get; set; }
        }
    }

    /// <summary>
    /// 访客画像
    /// </summary>
    public class BaiduTongjiVisitResponse
    {
        /// <summary>
        /// 访客地域指定参数
        /// </summary>
        public class GetVisitDistrictResultModel
        {
            /// <summary>
            /// 二级地域
            /// </summary>
            public List<GetVisitDistrictChildrenResultModel> children { get; set; }
            /// <summary>
            /// 编码
            /// </summary>
            public string code { get; set; }
            /// <summary>
            /// 国标
            /// </summary>
            public string gbkName { get; set; }
            /// <summary>
            /// 是否热门
            /// </summary>
            public bool isHot { get; set; }
            /// <summary>
            /// 域名
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 索引ID
            /// </summary>
            public long wid { get; set; }
        }
        /// <summary>
        /// 访客地域一级地域
        /// </summary>
        public class GetVisitDistrictChildrenResultModel
        {
            /// <summary>
            /// 三级地域
            /// </summary>
            public List<GetVisitDistrictItemResultModel> children { get; set; }
            /// <summary>
            /// 国标
            /// </summary>
            public string gbkName { get; set; }
            /// <summary>
            /// 是否热门
            /// </summary>
            public bool isHot { get; set; }
            /// <summary>
            /// 域名
            /// </summary>
            public string name { get; set; }
        }
        /// <summary>
        /// 访客地域三级地域
        /// </summary>
        public class GetVisitDistrictItemResultModel
        {
            /// <summary>
            /// 地域码
            /// </summary>
            public string code { get; set; }
            /// <summary>
            /// 国标
            /// </summary>
            public string gbkName { get; set; }
            /// <summary>
            /// 是否热门
            /// </summary>
            public bool isHot { get; set; }
            /// <summary>
            /// 域名
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 索引ID
            /// </summary>
            public long wid { get; set; }
        }
    }
}
