/*
 * Builds the admin grid definition for daily visit statistics. It is a paged list of
 * VisitAnalyticsDay rows showing each day's page views, IP count and visitor count beside the
 * previous day's three figures. GetGrid chains the columns onto a SimpleGrid and adds the delete
 * button only when the current admin passes the menu check. It finishes with the result-set and
 * date-range search fields.
 */
using Lanravia.Enum;
using Lanravia.Models;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using Lanravia;
using static Lanravia.UIContextBase;

namespace Lanravia.BLL {
    /// <summary>
    /// 访问按天统计数据表 (业务逻辑基类)
    /// (系统自动生成)
    /// </summary>
    public class VisitAnalyticsDayManager {
        #region 基本操作

        /// <summary>
        /// Prefix used to form the list action name (Command + "List") and the delete permission
        /// and action name (Command + "Delete").
        /// </summary>
        private static string Command = "VisitAnalyticsDay";
        /// <summary>
        /// 访问统计列表
        /// </summary>
        /// <returns></returns>
        public static FlexiGrid GetGrid() {

            // The yesterday columns read stored fields of the same row, such as
            // YesterdayPageViews, so showing the comparison day needs no second query.
            FlexiGrid grid = SimpleGrid("Analytics_ApiManager", Command + "List")
                 .SetUsePager(true)
                .AddGridColumn(new GridColumn("ID", "ID", GridServiceFun.Creat<VisitAnalyticsDay>(m => m.ID), false, "left", 50))
                .AddGridColumn(new GridColumn("日期", "AnalyticsDay", GridServiceFun.Creat<VisitAnalyticsDay>(
                    m => TimeHelper.FormatDate(m.AnalyticsDay)), false, "left", 100))
                .AddGridColumn(new GridColumn("浏览量PV", "PageViews", GridServiceFun.Creat<VisitAnalyticsDay>(
                    m => m.PageViews), false, "center", 80))
                .AddGridColumn(new GridColumn("IP数", "IPViews", GridServiceFun.Creat<VisitAnalyticsDay>(
                    m => m.IPViews), false, "center", 80))
                .AddGridColumn(new GridColumn("访客数", "ClientIdViews", GridServiceFun.Creat<VisitAnalyticsDay>(
                    m => m.ClientIdViews), false, "center", 80))
                .AddGridColumn(new GridColumn("昨日PV", "YesterdayPageViews", GridServiceFun.Creat<VisitAnalyticsDay>(
                    m => m.YesterdayPageViews), false, "center", 80))
                .AddGridColumn(new GridColumn("昨日IP数", "YesterdayIPViews", GridServiceFun.Creat<VisitAnalyticsDay>(
                    m => m.YesterdayIPViews), false, "center", 80))
                .AddGridColumn(new GridColumn("昨日访客数", "YesterdayClientIdViews", GridServiceFun.Creat<VisitAnalyticsDay>(
                    m => m.YesterdayClientIdViews), false, "center", 80))
                .AddGridColumn(new GridColumn("统计时间", "AddTime", GridServiceFun.Creat<VisitAnalyticsDay>(
                    m => TimeHelper.FormatTime(m.AddTime)), false, "center", 120))
                ;
            var contextadmin = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // Short-circuit order matters here. CheckMenus is called only once a principal and its
            // UserModel are known to exist; otherwise the button is left off.
            if (contextadmin != null && contextadmin.UserModel != null && AdminHelper.CheckMenus(contextadmin.UserModel, Command + "Delete").success) {
                grid.AddGridButton(new GridButton("Analytics_ApiManager", GridButtonType.Custom, "Delete", "删除", Command + "Delete", "delete", " "));
            }
            // Result-set selector defaulting to "True", with its options from
            // VisitAnalyticsListManager, as in the hourly and province grids.
            grid.AddGridSearch(new GridSearch(DoNetControl.Select, false, "IsPage", "结果集", "True", 150, VisitAnalyticsListManager.GetIsPageOrApiList(), ""));
            grid.AddGridSearch( new GridSearch(DoNetControl.Input, true, "MinTime", "开始日期", "", 0, "", ""));
            // The end date is labelled exclusive, so MinTime up to the day before MaxTime is
            // covered. Unlike the hourly grid, this grid has no page-view count filter.
            grid.AddGridSearch( new GridSearch(DoNetControl.Input, true, "MaxTime", "结束日期(不含)", "", 0, "", ""));
            return grid;
        }
        #endregion



        #region 方法体


        #region 修改数据


        #endregion


        #region 删除数据




        #endregion


        #region 获取数据

        #region GetAllList
        #endregion



        #region GetCount


        #endregion



        #region 通用方法

        #endregion


        #endregion

        #endregion



    }
}
