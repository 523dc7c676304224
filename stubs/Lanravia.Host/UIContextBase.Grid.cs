// Stand-in for the absent CMS framework that loads the module: grid builder.
// ToHtml() gives the grid markup (search fields, table head from the columns, pager, the buttons the module added) and the scripts
// it needs; the client script (scripts/host/grid.js of the example site) posts the search fields with page and rp to the module's
// list call and renders the rows that ToResultJson computed through the column functions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace Lanravia
{
    /// <summary>Computes one cell of a grid row.</summary>
    public class GridServiceFun
    {
        readonly Func<object, object> fun;

        GridServiceFun(Func<object, object> fun) { this.fun = fun; }

        public static GridServiceFun Creat<T>(Func<T, object> fun) { return new GridServiceFun(row => fun((T)row)); }

        internal object Invoke(object row) { return fun(row); }
    }

    public class GridColumn
    {
        /// <param name="b1">hidden column</param>
        /// <param name="b2">no line wrap in the cells</param>
        /// <param name="b3">the cell text is also its tooltip</param>
        /// <param name="s">CSS class of the cells</param>
        public GridColumn(string title, string field, GridServiceFun fun, bool b1, string align, int width, bool b2 = false, bool b3 = false, string s = "")
        {
            Title = title; Field = field; Fun = fun; Hide = b1; Align = align; Width = width; NoWrap = b2; Tip = b3; CssClass = s;
        }

        internal string Title { get; }
        internal string Field { get; }
        internal GridServiceFun Fun { get; }
        internal bool Hide { get; }
        internal string Align { get; }
        internal int Width { get; }
        internal bool NoWrap { get; }
        internal bool Tip { get; }
        internal string CssClass { get; }
    }

    public class GridButton
    {
        /// <param name="controller">API controller of the call</param>
        /// <param name="type">Delete: asks before posting the selected ids; Custom: runs the client action as it is</param>
        /// <param name="action">client action of the grid script (e.g. Delete: post the selected ids)</param>
        /// <param name="command">API action called, also the menu key</param>
        /// <param name="icon">layui icon name</param>
        /// <param name="s">CSS class of the button</param>
        public GridButton(string controller, GridButtonType type, string action, string text, string command, string icon, string s)
        {
            Controller = controller; Type = type; Action = action; Text = text; Command = command; Icon = icon; CssClass = s;
        }

        internal string Controller { get; }
        internal GridButtonType Type { get; }
        internal string Action { get; }
        internal string Text { get; }
        internal string Command { get; }
        internal string Icon { get; }
        internal string CssClass { get; }
    }

    public class GridSearch
    {
        /// <param name="b">the field may be left empty (a select then offers an empty choice)</param>
        /// <param name="width">width in px, 0 for the default</param>
        /// <param name="list">choices of a select</param>
        /// <param name="s">placeholder</param>
        public GridSearch(DoNetControl control, bool b, string name, string title, string defaultValue, int width = 0, Dictionary<string, string> list = null, string s = "")
        {
            Control = control; AllowEmpty = b; Name = name; Title = title; DefaultValue = defaultValue; Width = width; List = list ?? new Dictionary<string, string>(); Placeholder = s;
        }

        /// <param name="list">choices of a select as "value:text" pairs separated by commas; empty for none</param>
        public GridSearch(DoNetControl control, bool b, string name, string title, string defaultValue, int width, string list, string s)
            : this(control, b, name, title, defaultValue, width, ParseList(list), s) { }

        static Dictionary<string, string> ParseList(string list)
        {
            var dic = new Dictionary<string, string>();
            foreach (var pair in (list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var i = pair.IndexOf(':');
                dic[i < 0 ? pair : pair.Substring(0, i)] = i < 0 ? pair : pair.Substring(i + 1);
            }
            return dic;
        }

        internal DoNetControl Control { get; }
        internal bool AllowEmpty { get; }
        internal string Name { get; }
        internal string Title { get; }
        internal string DefaultValue { get; }
        internal int Width { get; }
        internal Dictionary<string, string> List { get; }
        internal string Placeholder { get; }
    }

    /// <summary>What a grid's list call answers as its content.</summary>
    internal class GridResult
    {
        public int page { get; set; }
        public long total { get; set; }
        public List<GridRow> rows { get; set; }
    }

    internal class GridRow
    {
        public object id { get; set; }
        /// <summary>Cell values by column field.</summary>
        public Dictionary<string, object> cell { get; set; }
    }

    public abstract partial class UIContextBase
    {
        public static FlexiGrid SimpleGrid(string controller, string command) { return new FlexiGrid(controller, command); }

        public class FlexiGrid
        {
            readonly string controller;
            readonly string command;
            bool usePager;
            long language;
            bool searchTranslate, buttonTranslate, gridTranslate, alertTranslate;
            readonly List<GridColumn> columns = new List<GridColumn>();
            readonly List<GridButton> buttons = new List<GridButton>();
            readonly List<GridSearch> searches = new List<GridSearch>();

            internal FlexiGrid(string controller, string command)
            {
                this.controller = controller;
                this.command = command;
            }

            public FlexiGrid SetUsePager(bool b) { usePager = b; return this; }
            public FlexiGrid AddGridColumn(GridColumn c) { columns.Add(c); return this; }
            public FlexiGrid AddGridButton(GridButton b) { buttons.Add(b); return this; }
            public FlexiGrid AddGridSearch(GridSearch s) { searches.Add(s); return this; }

            /// <summary>The site language and whether the search fields, buttons, column titles and messages are translated.</summary>
            public FlexiGrid SetLanguage(long language, bool search, bool button, bool grid, bool alert)
            {
                this.language = language;
                searchTranslate = search; buttonTranslate = button; gridTranslate = grid; alertTranslate = alert;
                return this;
            }

            string Lang(string text, bool translate) { return LangHelper.GetLang(language, "Manager_UI", text, text, translate); }

            static string Attr(string s) { return HttpUtility.HtmlAttributeEncode(s ?? ""); }

            /// <summary>Key: the scripts the grid needs; Value: the grid markup with its start script.</summary>
            public KeyValuePair<MyDictionary<string, ScriptType>, string> ToHtml()
            {
                var id = "grid_" + command;
                var sb = new StringBuilder();
                sb.Append("<div class=\"host-grid\" id=\"").Append(id).Append("\">\n");

                sb.Append("<form class=\"layui-form host-grid-search\" onsubmit=\"return false;\">\n");
                foreach (var s in searches)
                {
                    var style = s.Width > 0 ? " style=\"width:" + (s.Control == DoNetControl.Number && s.Width < 30 ? s.Width * 12 : s.Width) + "px\"" : "";
                    sb.Append("<label class=\"host-grid-field\"><span>").Append(HttpUtility.HtmlEncode(Lang(s.Title, searchTranslate))).Append("</span> ");
                    if (s.Control == DoNetControl.Select || s.Control == DoNetControl.SelectList)
                    {
                        sb.Append("<select name=\"").Append(Attr(s.Name)).Append("\"").Append(style).Append(" lay-ignore>");
                        if (s.AllowEmpty) sb.Append("<option value=\"\"></option>");
                        foreach (var item in s.List)
                        {
                            sb.Append("<option value=\"").Append(Attr(item.Key)).Append("\"").Append(item.Key == s.DefaultValue ? " selected" : "").Append(">")
                              .Append(HttpUtility.HtmlEncode(Lang(item.Value, searchTranslate))).Append("</option>");
                        }
                        sb.Append("</select>");
                    }
                    else
                    {
                        var type = s.Control == DoNetControl.Number ? "number" : s.Control == DoNetControl.Date ? "date" : "text";
                        sb.Append("<input type=\"").Append(type).Append("\" name=\"").Append(Attr(s.Name)).Append("\" value=\"").Append(Attr(s.DefaultValue))
                          .Append("\" placeholder=\"").Append(Attr(s.Placeholder)).Append("\"").Append(style).Append(s.AllowEmpty ? "" : " required").Append(" />");
                    }
                    sb.Append("</label>\n");
                }
                if (searches.Count > 0)
                {
                    sb.Append("<button type=\"submit\" class=\"layui-btn layui-btn-sm host-grid-go\">").Append(HttpUtility.HtmlEncode(Lang("搜索", searchTranslate))).Append("</button>\n");
                }
                sb.Append("</form>\n");

                sb.Append("<div class=\"host-grid-buttons\">");
                foreach (var b in buttons)
                {
                    sb.Append("<button type=\"button\" class=\"layui-btn layui-btn-sm layui-btn-danger ").Append(Attr(b.CssClass.Trim())).Append("\" data-action=\"").Append(Attr(b.Action))
                      .Append("\" data-url=\"").Append(Attr(FormRequest.ApiUrl(b.Controller, b.Command))).Append("\"");
                    if (b.Type == GridButtonType.Delete) sb.Append(" data-confirm=\"").Append(Attr(Lang("确定要删除选中的信息吗？", alertTranslate))).Append("\"");
                    sb.Append("><i class=\"layui-icon layui-icon-").Append(Attr(b.Icon)).Append("\"></i> ").Append(HttpUtility.HtmlEncode(Lang(b.Text, buttonTranslate))).Append("</button>");
                }
                sb.Append("</div>\n");

                sb.Append("<div class=\"host-grid-body\" style=\"overflow-x:auto\"><table class=\"layui-table host-grid-table\" style=\"min-width:").Append(columns.Where(c => !c.Hide).Sum(c => c.Width + 20) + 40)
                  .Append("px\"><thead><tr><th style=\"width:20px\"><input type=\"checkbox\" class=\"host-grid-all\" /></th>");
                foreach (var c in columns.Where(c => !c.Hide))
                {
                    sb.Append("<th data-field=\"").Append(Attr(c.Field)).Append("\" style=\"width:").Append(c.Width).Append("px;text-align:").Append(Attr(c.Align)).Append("\">")
                      .Append(HttpUtility.HtmlEncode(Lang(c.Title, gridTranslate))).Append("</th>");
                }
                sb.Append("</tr></thead><tbody></tbody></table></div>\n");
                if (usePager)
                {
                    sb.Append("<div class=\"host-grid-pager\"></div>\n");
                }
                sb.Append("</div>\n");

                var options = new
                {
                    url = FormRequest.ApiUrl(controller, command),
                    usePager,
                    rp = 20,
                    columns = columns.Where(c => !c.Hide).Select(c => new { field = c.Field, align = c.Align, nowrap = c.NoWrap, tip = c.Tip, css = c.CssClass }),
                    texts = new
                    {
                        empty = Lang("没有数据", gridTranslate),
                        pager = Lang("第 {page} / {pages} 页，共 {total} 条", gridTranslate),
                        select = Lang("请选择要操作的信息", alertTranslate),
                        error = Lang("请求失败", alertTranslate)
                    }
                };
                sb.Append("<script type=\"text/javascript\">$(function () { hostGrid.init(\"").Append(id).Append("\", ").Append(JsonHelper.ToJsonString(options)).Append("); });</script>\n");

                var scripts = new MyDictionary<string, ScriptType>();
                scripts.Add(Common.GetRootDirectory() + Common.ScriptPath + "host/grid.js?t=" + WebConfigManager.GetConfigByCache().LastTime.Ticks, ScriptType.JS);
                return new KeyValuePair<MyDictionary<string, ScriptType>, string>(scripts, sb.ToString());
            }

            /// <summary>The rows of one page for the grid script: each cell computed by its column's function, the row id from its ID.</summary>
            public object ToResultJson<T>(int page, long total, IEnumerable<T> rows)
            {
                return new GridResult
                {
                    page = page,
                    total = total,
                    rows = (rows ?? Enumerable.Empty<T>()).Select(row => new GridRow
                    {
                        id = row?.GetType().GetProperty("ID")?.GetValue(row),
                        cell = columns.ToDictionary(c => c.Field, c => c.Fun.Invoke(row))
                    }).ToList()
                };
            }
        }
    }
}
