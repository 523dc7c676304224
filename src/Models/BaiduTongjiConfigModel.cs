/*
 * Builds a complete statistics page as one HTML string: a layui card that hosts a Vue app with
 * optional date-range and time-unit pickers, a refresh button and any number of data tables.
 * Callers chain the Set methods and AddRows on one instance, then call ToString, which assembles
 * the template, reactive data and scripts through VueHelper. In the browser, the mounted hook
 * wires laydate and the layui form events to refreshData. refreshData posts the chosen range and
 * unit to ApiUrl and stores the reply in data. The tables read their rows from that object and are
 * re-initialised by initCharts after Vue re-renders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lanravia.Enum;
using Lanravia.ViewUI;
using Newtonsoft.Json;

namespace Lanravia.Models
{
    /// <summary>
    /// 百度统计配置
    /// </summary>
    [Serializable]
    public class BaiduTongjiConfigModel
    {
        /// <summary>
        /// 接口地址
        /// </summary>
        public string ApiUrl { get; set; }
        /// <summary>
        /// 设置接口地址
        /// </summary>
        /// <param name="url">地址</param>
        public BaiduTongjiConfigModel SetApiUrl(string url)
        {
            // The value is placed verbatim between single quotes in the generated fetchData call,
            // so it is the exact post target.
            ApiUrl = url;
            // Returning the same instance lets calls chain, e.g. new
            // BaiduTongjiConfigModel().SetApiUrl(url).SetTitle(title).AddRows(...), ending with
            // ToString.
            return this;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 设置标题
        /// </summary>
        /// <param name="title">标题</param>
        public BaiduTongjiConfigModel SetTitle(string title)
        {
            // Title is both the header text and a language key: ToString passes it through
            // GetLang, and a null or whitespace title leaves out the card header entirely.
            Title = title;
            return this;
        }

        /// <summary>
        /// 语言包编号
        /// </summary>
        public long Language { get; set; }
        /// <summary>
        /// 是否主语言包
        /// </summary>
        public bool IsMainTranslate { get; set; } = true;
        /// <summary>
        /// 设置语言包编号
        /// </summary>
        /// <param name="language">编号</param>
        /// <param name="isMainTranslate">是否主语言包</param>
        public BaiduTongjiConfigModel SetLanguage(long language, bool isMainTranslate)
        {
            // Set these before AddRows, because AddRows translates its titles at once, while
            // ToString translates only when it renders.
            Language = language;
            // Until this is called, IsMainTranslate keeps its default of true.
            IsMainTranslate = isMainTranslate;
            return this;
        }
        /// <summary>
        /// 获取语言字符串(Manager_Main_UI)
        /// </summary>
        /// <param name="defaultStr">默认内容</param>
        /// <returns>字符串</returns>
        public string GetLang(string defaultStr)
        {
            // The lookup key is the default text prefixed with BaiduTongji_: GetLang("刷新数据") asks
            // section Manager_Main_UI for key BaiduTongji_刷新数据 and passes 刷新数据 as the default
            // argument.
            return LangHelper.GetLang(Language, "Manager_Main_UI", "BaiduTongji_" + defaultStr, defaultStr, IsMainTranslate);
        }

        /// <summary>
        /// 是否显示日期区间选择器
        /// </summary>
        public bool IsDateRangeSelector { get; set; }
        /// <summary>
        /// 设置是否显示日期区间选择器
        /// </summary>
        /// <param name="isDateRangeSelector">是否显示</param>
        public BaiduTongjiConfigModel SetIsDateRangeSelector(bool isDateRangeSelector)
        {
            // Controls only the five preset radios and the custom start and end inputs; the
            // refresh button is rendered either way.
            IsDateRangeSelector = isDateRangeSelector;
            return this;
        }

        /// <summary>
        /// 是否显示时间单位选择器
        /// </summary>
        public bool IsTimeUnit { get; set; }
        /// <summary>
        /// 设置是否显示时间单位选择器
        /// </summary>
        /// <param name="isTimeUnit">是否显示</param>
        public BaiduTongjiConfigModel SetIsTimeUnit(bool isTimeUnit)
        {
            // When true, the unit radios are rendered from timeGranOptions; when both flags are
            // true, a separator bar goes between the two groups.
            IsTimeUnit = isTimeUnit;
            return this;
        }

        /// <summary>
        /// 汇总
        /// </summary>
        List<BaiduTongjiDataRowsModel> Rows = new List<BaiduTongjiDataRowsModel>();
        /// <summary>
        /// 添加表格
        /// </summary>
        /// <param name="tableTitle">表格标题</param>
        /// <param name="tableId">表格序列值</param>
        /// <param name="dataKeyPath">表格数据对应Json值Path</param>
        /// <param name="tables">表头及表格项</param>
        public BaiduTongjiConfigModel AddRows(string tableTitle, string tableId, string dataKeyPath, List<BaiduTongjiDataTableModel> tables)
        {
            // Each call appends one table block. Every header cell carries a layui lay-data
            // object; e.g. Field pv, Width 120, Sort false gives {field:'pv', width:120,
            // sort:false}, and the default Width of -1 leaves width out. Body cells interpolate
            // each Value once per item of the array at dataKeyPath. tableId serves as the element
            // id and as a quoted jQuery and JavaScript string, so it should be unique per block.
            Rows.Add(new BaiduTongjiDataRowsModel()
            {
                Html = new StringBuilder()
                     .Append("<div class=\"chart-item\" style=\"margin-top: 20px;\">")
                     .Append("<h3>" + GetLang(tableTitle) + "</h3>")
                     .Append("<div class=\"table-container\">")
                     .Append("<table class=\"layui-table\" id=\"" + tableId + "\" lay-filter=\"" + tableId + "\">")
                     .Append("<thead>")
                     .Append("<tr>")
                     .Append(string.Join("", tables.Select(x => "<th lay-data=\"{field:'" + x.Field + "'" + (x.Width > -1 ? ", width:" + x.Width.ToString() : "") + ", sort:" + (x.Sort ? "true" : "false") + "}\">" + GetLang(x.Title) + "</th>")))
                     // Each row is closed with </tr>.
                     .Append("</tr>")
                     .Append("</thead>")
                     .Append("<tbody>")
                     .Append("<tr v-for=\"(item, index) in " + dataKeyPath + "\" :key=\"index\">")
                     .Append(string.Join("", tables.Select(x => "<td>{{ " + x.Value + " }}</td>")))
                     .Append("</tr>")
                     .Append("<tr v-if=\"data.pageSum\">")
                     .Append("</tr>")
                     .Append("</tbody>")
                     .Append("</table>")
                     .Append("</div>")
                     .Append("</div>")
                     .ToString(),
                Mounted = "$(\"div[lay-table-id='" + tableId + "']\").remove();$(\"#" + tableId + "\").show();that.table.init('" + tableId + "', {page: false,limit:1000});",
            });
            // Rows keep insertion order: ToString joins their Html into the body and their Mounted
            // scripts into initCharts in that same order, so every AddRows call must come before
            // ToString.
            return this;
        }

        /// <summary>
        /// 返回日期及时间控制器组件源码(通用)
        /// </summary>
        private string GetDateRangeAndTimeUnitString()
        {
            // Only the outer wrappers and the refresh button are unconditional; with both flags
            // false, nothing else is emitted. The radio values today, yesterday, last7days,
            // last30days and custom must match the case labels in GetDefaultDateRangeScriptString.
            // The lay-filter names timeRange and timeUnit must match the form.on listeners in
            // GetDateRangeMountedScriptString.
            return new StringBuilder()
                .Append("<div class=\"date-range layui-form\">")
                .Append("<div class=\"layui-inline\">")
                .AppendIF(IsDateRangeSelector, "<div class=\"time-range-radio\">")
                .AppendIF(IsDateRangeSelector, "<input type=\"radio\" name=\"timeRange\" value=\"today\" v-model=\"timeRange\" lay-filter=\"timeRange\" lay-skin=\"none\" />")
                .AppendIF(IsDateRangeSelector, "<div lay-radio class=\"lay-skin-tag layui-badge\">" + GetLang("今天") + "</div>")
                .AppendIF(IsDateRangeSelector, "</div>")
                .AppendIF(IsDateRangeSelector, "<div class=\"time-range-radio\">")
                .AppendIF(IsDateRangeSelector, "<input type=\"radio\" name=\"timeRange\" value=\"yesterday\" v-model=\"timeRange\" lay-filter=\"timeRange\" lay-skin=\"none\" />")
                .AppendIF(IsDateRangeSelector, "<div lay-radio class=\"lay-skin-tag layui-badge\">" + GetLang("昨天") + "</div>")
                .AppendIF(IsDateRangeSelector, "</div>")
                .AppendIF(IsDateRangeSelector, "<div class=\"time-range-radio\">")
                .AppendIF(IsDateRangeSelector, "<input type=\"radio\" name=\"timeRange\" value=\"last7days\" v-model=\"timeRange\" lay-filter=\"timeRange\" lay-skin=\"none\" />")
                .AppendIF(IsDateRangeSelector, "<div lay-radio class=\"lay-skin-tag layui-badge\">" + GetLang("最近7天") + "</div>")
                .AppendIF(IsDateRangeSelector, "</div>")
                .AppendIF(IsDateRangeSelector, "<div class=\"time-range-radio\">")
                .AppendIF(IsDateRangeSelector, "<input type=\"radio\" name=\"timeRange\" value=\"last30days\" v-model=\"timeRange\" lay-filter=\"timeRange\" lay-skin=\"none\" />")
                .AppendIF(IsDateRangeSelector, "<div lay-radio class=\"lay-skin-tag layui-badge\">" + GetLang("最近30天") + "</div>")
                .AppendIF(IsDateRangeSelector, "</div>")
                .AppendIF(IsDateRangeSelector, "<div class=\"time-range-radio\">")
                .AppendIF(IsDateRangeSelector, "<input type=\"radio\" name=\"timeRange\" value=\"custom\" v-model=\"timeRange\" lay-filter=\"timeRange\" lay-skin=\"none\" />")
                .AppendIF(IsDateRangeSelector, "<div lay-radio class=\"lay-skin-tag layui-badge\">" + GetLang("自定义") + "</div>")
                .AppendIF(IsDateRangeSelector, "</div>")
                .AppendIF(IsDateRangeSelector, "<div v-show=\"timeRange === 'custom'\" class=\"layui-inline\" style=\"margin-left: 10px;\" id=\"startAndEndDate\">")
                .AppendIF(IsDateRangeSelector, "<div class=\"layui-input-inline\" v-show=\"timeRange === 'custom'\" style=\"margin-left: 10px;\">")
                .AppendIF(IsDateRangeSelector, "<input type=\"text\" class=\"layui-input\" id=\"startDate\" readonly=\"readonly\" v-model=\"startDate\" style=\"width:120px;\" placeholder=\"" + GetLang("开始日期") + "\" />")
                .AppendIF(IsDateRangeSelector, "</div>")
                .AppendIF(IsDateRangeSelector, "<div class=\"layui-input-inline\" v-show=\"timeRange === 'custom'\" style=\"width:30px; text-align: center;\">")
                .AppendIF(IsDateRangeSelector, "-")
                .AppendIF(IsDateRangeSelector, "</div>")
                .AppendIF(IsDateRangeSelector, "<div class=\"layui-input-inline\" v-show=\"timeRange === 'custom'\" style=\"margin-left: 0;\">")
                .AppendIF(IsDateRangeSelector, "<input type=\"text\" class=\"layui-input\" id=\"endDate\" readonly=\"readonly\" v-model=\"endDate\" style=\"width:120px;\" placeholder=\"" + GetLang("结束日期") + "\" />")
                .AppendIF(IsDateRangeSelector, "</div>")
                .AppendIF(IsDateRangeSelector, "</div>")
                .AppendIF(IsDateRangeSelector && IsTimeUnit, "<span style=\"margin: 0 15px; color: #e6e6e6;\">|</span>")
                .AppendIF(IsTimeUnit, "<div v-for=\"item in timeGranOptions\" :key=\"item.value\" class=\"time-range-radio\">")
                .AppendIF(IsTimeUnit, "<input type=\"radio\" :name=\"'timeUnit'\" :value=\"item.value\" v-model=\"timeUnit\" lay-filter=\"timeUnit\" lay-skin=\"none\" />")
                .AppendIF(IsTimeUnit, "<div lay-radio class=\"lay-skin-tag layui-badge\">{{ item.text }}</div>")
                .AppendIF(IsTimeUnit, "</div>")
                .Append("<button class=\"layui-btn layui-btn-primary\" style=\"margin-left: 10px;\" @click=\"refreshData\">" + GetLang("刷新数据") + "</button>")
                .Append("</div>")
                .Append("</div>")
                .ToString();
        }
        /// <summary>
        /// 返回默认日期范围返回源码
        /// </summary>
        private string GetDefaultDateRangeScriptString()
        {
            // Becomes the Vue method getDefaultDateRange: it sets startDate and endDate and
            // returns them joined by ' - ', the same string the mounted script splits. Both dates
            // start at now. yesterday moves both back one day. last7days subtracts 6 so today is
            // the seventh day: on the 10th the range is the 4th to the 10th. last30days, custom
            // and any other value subtract 29.
            return @"const end = new Date();
                    const start = new Date();                    
                    switch (this.timeRange) {
                        case 'today':
                            break;
                        case 'yesterday':
                            start.setDate(start.getDate() - 1);
                            end.setDate(end.getDate() - 1);
                            break;
                        case 'last7days':
                            start.setDate(start.getDate() - 6);
                            break;
                        case 'last30days':
                            start.setDate(start.getDate() - 29);
                            break;
                        case 'custom':
                            start.setDate(start.getDate() - 29);
                            break;
                        default:
                            start.setDate(start.getDate() - 29);
                    }
                    this.startDate = that.formatDate(start);
                    this.endDate = that.formatDate(end);
                    return that.formatDate(start) + ' - ' + that.formatDate(end);";
        }
        /// <summary>
        /// 返回日期及时间控制器组件源码(页面加载完成后)
        /// </summary>
        private string GetDateRangeMountedScriptString()
        {
            // Runs inside layui.use in the mounted hook, where laydate and form are local
            // constants. The picker is seeded with getDefaultDateRange(), which also fills
            // startDate and endDate before the first refreshData. A picked range is split on ' - '
            // into the two dates, and the refresh follows 50 ms later. Choosing a preset radio
            // recomputes the range and refreshes, while choosing custom waits for the picker. A
            // unit change refreshes at once.
            return @"that.rangeRender = laydate.render({
                        elem: '#startAndEndDate',
                        range: ['#startDate', '#endDate'],
                        rangeLinked: true,
                        value: this.getDefaultDateRange(),
                        done: (value, date) => {
                            if(value.indexOf(' - ')>-1){
                                 that.startDate=that.formatDate(value.split(' - ')[0]);
                                 that.endDate=that.formatDate(value.split(' - ')[1]);
                            }
                             setTimeout(()=>{this.refreshData();},50);
                        }
                  });
                  form.on('radio(timeRange)', function(data) {
                        that.timeRange = data.value;
                        if (that.timeRange !== 'custom') {
                            that.getDefaultDateRange();
                            that.refreshData();
                        }
                    });
                  form.on('radio(timeUnit)', function(data) {
                        that.timeUnit=data.value;
                        that.refreshData();
                   });";
        }

        /// <summary>
        /// Renders from the current properties and Rows on every call; nothing is cached between
        /// calls.
        /// </summary>
        public override string ToString()
        {
            // The page starts on today and hour, with data shaped like the reply: total, offset,
            // pageSum and list. timeGranOptions is a JSON array of value and text pairs from the
            // BaiduTongjiTrendTimeGran values and their descriptions. Mounted stores layui.table
            // as that.table for the row scripts, then fetches once. A successful reply replaces
            // data. isNeedLogin opens the returned content at 90% size. Other failures show an
            // error, and a network failure shows a translated alert.
            var app = VueHelper.Builder()
                .SetID("app")
                .AddTemplateIF(!string.IsNullOrWhiteSpace(Title), "<div class=\"layui-card-header\">" + GetLang(Title) + "</div>")
                .AddTemplate(new StringBuilder()
                    .Append("<div class=\"layui-card-body\">")
                    .AppendLine(GetDateRangeAndTimeUnitString())
                    .AppendLine(string.Join("", Rows.Select(x => x.Html)))
                    .Append("</div>")
                    .ToString())

                .AddRawData("timeRange", "'today'")
                .AddRawData("startDate", "''")
                .AddRawData("endDate", "''")
                .AddRawData("rangeRender", "null")
                .AddRawData("timeUnit", "'hour'")
                .AddRawData("timeGranOptions", EnumExtensions.GetValueEnumList(BaiduTongjiTrendTimeGran.hour).Select(m => new { value = m.Value.ToString(), text = EnumExtensions.Lanravia_GetDescription(m.Value) }).Lanravia_ToJsonString())
                .AddRawData("data", "{total: 0,offset: 0,pageSum: {},list: []}")
                .AddRawData("charts", "{}")
                .AddRawData("table", "null")

                .AddMethods("getDefaultDateRange", GetDefaultDateRangeScriptString())
                .AddMounted("layui.use(['element', 'laydate', 'table', 'form'], () => {\r\n                    const element = layui.element;\r\n                    const laydate = layui.laydate;\r\n                    that.table = layui.table;\r\n                    const form = layui.form;" + GetDateRangeMountedScriptString() + "that.refreshData();});")

                .AddWindowResize("Object.values(that.charts).forEach(chart => {if (chart) chart.resize();});")
                .AddMethods("refreshData", "this.fetchData();")
                .AddMethods("fetchData", new StringBuilder()
                      .AppendFormat("postdata('{0}', ", ApiUrl)
                      .Append("{ ")
                      .Append("startDate: that.startDate,")
                      .Append("endDate: that.endDate,")
                      .Append("regionType: that.regionType,")
                      // Posted as timeUnit, the name BaiduTongjiTrendAnalysisModel binds.
                      .Append("timeUnit: that.timeUnit,")
                      .Append("},")
                      .Append("data => {")
                      .Append(" if (data.success) {")
                      .Append("that.data = { ...data.content } || {total: 0,offset: 0,pageSum: {},list: []};")
                      // The tables are built from the rows Vue renders, so wait for the render first.
                      .Append("that.$nextTick(() => that.initCharts());")
                      .Append("}else if(data.isNeedLogin){")
                      .Append("window.OpenHtml(data.content,\"90%\",\"90%\");")
                      .Append("}else{")
                      .Append("Alert(data.showMessage,3,data.content,false,\"error\",false,false);")
                      .Append("}")
                      .Append("},true,true,null,()=>{")
                      .Append("Alert('" + GetLang("网络错误") + "',3,null,false,\"error\",false,false);")
                      .Append("});")
                      .ToString())
                .AddMethods("initCharts", string.Join("", Rows.Select(x => x.Mounted)))

                .AddMethods("formatDate(dateStr)", "let date=new Date(dateStr);return date.getFullYear() + '-' +(date.getMonth() + 1).toString().padStart(2, '0') + '-' +date.getDate().toString().padStart(2, '0');");

            // The wrapper div's id app matches the SetID value above, and the generated script
            // comes after the markup.
            return new StringBuilder()
                .Append("<div class=\"container\" id=\"app\">")
                .Append("<div class=\"layui-card\">")
                .Append(app.ToHtmlString(false))
                .Append("</div>")
                .Append("</div>")
                .Append(app.ToScriptString(".use(LayuiVue)"))
                .ToString();
        }
    }
}
