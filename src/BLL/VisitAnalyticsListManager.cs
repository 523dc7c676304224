/*
 * Builds the admin grid definition for visit records. Each column turns a VisitAnalyticsList row
 * into display text, and string fields are HTML-encoded before they are shown. A delete button is
 * added only for a signed-in admin whose menus allow the delete command. Search filters are then
 * attached, including a page-or-API selector whose options come from GetIsPageOrApiList. Command
 * is the shared prefix that names both the grid's list command and the delete command, so the two
 * stay in step.
 */
using Lanravia;
using Lanravia.Enum;
using Lanravia.Models;
using System;
using System.Collections.Generic;
using System.Web;

namespace Lanravia.BLL
{
    /// <summary>
    /// 网站API访问(VisitAnalyticsList)管理器
    /// </summary>
    public class VisitAnalyticsListManager
    {
        #region private 
        /// <summary>
        /// Prefix joined with "List" for the grid command and with "Delete" for both the button
        /// command and the permission check; renaming it changes all three names together.
        /// </summary>
        private static string Command = "VisitAnalyticsList";
        #endregion

        #region public
        /// <summary>
        /// 得到列表信息GRID数据
        /// </summary>
        /// <returns>GRID数据对象</returns>
        public static UIContextBase.FlexiGrid GetGrid()
        {
            // Address shows province and city when Country is "中国", otherwise country and
            // province; a row with Country "中国", Province "A", City "B" shows "A B". HttpCode is
            // an int and is not encoded; any value other than 200 is wrapped in a red span.
            // RenderDuration gets an "ms" suffix, so an unmeasured record shows "-1ms".
            UIContextBase.FlexiGrid grid = UIContextBase.SimpleGrid("Analytics_ApiManager", Command + "List")
                .SetUsePager(true)
                .AddGridColumn(new GridColumn("ID", "ID", GridServiceFun.Creat<VisitAnalyticsList>(m => m.ID), false, "left", 50, false, false, ""))
                .AddGridColumn(new GridColumn("客户端ID", "ClientId", GridServiceFun.Creat<VisitAnalyticsList>(m => EncodingHelper.HtmlEncode(m.ClientId)), false, "left", 180, false, false, ""))
                .AddGridColumn(new GridColumn("客户端IP", "ClientIP", GridServiceFun.Creat<VisitAnalyticsList>(m => EncodingHelper.HtmlEncode(m.ClientIP)), false, "left", 120, false, false, ""))
                .AddGridColumn(new GridColumn("ISP", "ISP", GridServiceFun.Creat<VisitAnalyticsList>(m => EncodingHelper.HtmlEncode(m.ISP)), false, "left", 60, false, false, ""))
                .AddGridColumn(new GridColumn("地址", "Address", GridServiceFun.Creat<VisitAnalyticsList>(m => EncodingHelper.HtmlEncode(m.Country =="中国"? m.Province + " " + m.City : m.Country + " " + m.Province)), false, "left", 200, false, false, ""))
                .AddGridColumn(new GridColumn("操作系统", "OperatingSystem", GridServiceFun.Creat<VisitAnalyticsList>(m => EncodingHelper.HtmlEncode(m.OperatingSystem + " " + m.OperatingSystemVersion)), false, "center", 120, false, false, ""))
                .AddGridColumn(new GridColumn("浏览器", "Browser", GridServiceFun.Creat<VisitAnalyticsList>(m => EncodingHelper.HtmlEncode(m.Browser + " " + m.BrowserVersion)), false, "center", 160, false, false, ""))
                .AddGridColumn(new GridColumn("请求页面", "PageUrl", GridServiceFun.Creat<VisitAnalyticsList>(m => EncodingHelper.HtmlEncode(m.PageUrl)), false, "left", 150, false, false, ""))
                .AddGridColumn(new GridColumn("访问地址", "Url", GridServiceFun.Creat<VisitAnalyticsList>(m => EncodingHelper.HtmlEncode(m.Url)), false, "left", 200, false, false, ""))
                .AddGridColumn(new GridColumn("Referer Url", "RefererUrl", GridServiceFun.Creat<VisitAnalyticsList>(m => EncodingHelper.HtmlEncode(m.RefererUrl)), false, "left", 150, false, false, ""))
                .AddGridColumn(new GridColumn("执行时长", "RenderDuration", GridServiceFun.Creat<VisitAnalyticsList>(m => m.RenderDuration.ToString() + "ms"), false, "center", 80, false, false, ""))
                .AddGridColumn(new GridColumn("状态码", "HttpCode", GridServiceFun.Creat<VisitAnalyticsList>(m => m.HttpCode != 200?string.Format("<span style=\"color:red;\">{0}</span>", m.HttpCode):m.HttpCode.ToString() ?? ""), false, "center", 50, false, false, ""))
                .AddGridColumn(new GridColumn("访问时间", "AddTime", GridServiceFun.Creat<VisitAnalyticsList>(m => TimeHelper.FormatTime(m.AddTime)), false, "center", 120, false, false, ""))
                ;
                // When there is no principal or no user model, the grid is returned without the
                // delete button and is otherwise unchanged.
                var authorizeIdentity = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
                if (authorizeIdentity != null && authorizeIdentity.UserModel != null)
                {
                    // The check uses the same command name the button sends, so the button appears
                    // only when that exact menu permission succeeds.
                    if (AdminHelper.CheckMenus(authorizeIdentity.UserModel, Command + "Delete").success)
                    {
                        grid.AddGridButton(new GridButton("Analytics_ApiManager", GridButtonType.Delete, "Delete", "删除", Command + "Delete", "delete", " "));
                    }
                }

                // The IsPage selector defaults to "True", which matches the page-request key
                // because the keys are bool.ToString() values. The other filters are text, number
                // and date inputs, and MinTime and MaxTime give the time range.
                grid.AddGridSearch(new GridSearch(DoNetControl.SelectList, false, "IsPage", "结果集", "True", 150, GetIsPageOrApiList()))
                .AddGridSearch(new GridSearch(DoNetControl.Text, true, "ClientId", "客户端ID", "", 150))
                .AddGridSearch(new GridSearch(DoNetControl.Text, true, "ClientIP", "客户端IP", "", 150))
                .AddGridSearch(new GridSearch(DoNetControl.Text, true, "PageUrl", "请求页面", "", 200))
                .AddGridSearch(new GridSearch(DoNetControl.Text, true, "Url", "请求地址", "", 200))
                .AddGridSearch(new GridSearch(DoNetControl.Text, true, "RefererUrl", "来源地址", "", 200))
                .AddGridSearch(new GridSearch(DoNetControl.Number, true, "HttpCode", "状态码", "", 6))
                .AddGridSearch(new GridSearch(DoNetControl.Text, true, "Province", "省/直辖市", ""))
                .AddGridSearch(new GridSearch(DoNetControl.Text, true, "City", "城市", ""))
                .AddGridSearch(new GridSearch(DoNetControl.Date, true, "MinTime", "开始时间", ""))
                .AddGridSearch(new GridSearch(DoNetControl.Date, true, "MaxTime", "结束时间", ""))
                ;
                return grid;
        }

        /// <summary>
        /// The keys are "True" and "False", taken from bool.ToString(), and map to the page-request
        /// and API-request labels. The search default "True" relies on this casing.
        /// </summary>
        public static Dictionary<string, string> GetIsPageOrApiList()
        {
            return new Dictionary<string, string>() { { true.ToString(), "页面请求" }, { false.ToString(), "Api请求" } };
        }
        #endregion
    }
}
