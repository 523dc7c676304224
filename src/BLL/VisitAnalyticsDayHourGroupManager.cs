/*
 * Builds the admin grid definition for hourly visit statistics. It is a paged list of
 * VisitAnalyticsDayHourGroup rows showing the date, the hour span, page views, IP count, visitor
 * count and record time. GetGrid chains the columns onto a SimpleGrid and adds a delete button
 * only for an admin whose menus allow it. It then appends the search fields that filter the list
 * request.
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
    public class VisitAnalyticsDayHourGroupManager {
        #region 基本操作

        /// <summary>
        /// Shared prefix. It names the grid's list action (Command + "List"), and it names both the
        /// permission checked and the action bound to the delete button (Command + "Delete"), so
        /// renaming it changes all three.
        /// </summary>
        private static string Command = "VisitAnalyticsDayHourGroup";
        /// <summary>
        /// 访问统计列表
        /// </summary>
        /// <returns></returns>
        public static FlexiGrid GetGrid() {

            // Each column pairs a header, a field name and a GridServiceFun projection of the row.
            // The hour column shows the span from AnalyticsDay.Hour to Hour + 1, each passed
            // through NumPadLeft with width 2, so a row at hour 23 shows 23 to 24.
            FlexiGrid grid = SimpleGrid("Analytics_ApiManager", Command + "List")
                 .SetUsePager(true)
                .AddGridColumn(new GridColumn("ID", "ID", GridServiceFun.Creat<VisitAnalyticsDayHourGroup>(m => m.ID), false, "left", 50))
                .AddGridColumn(new GridColumn("日期", "AnalyticsDay", GridServiceFun.Creat<VisitAnalyticsDayHourGroup>(
                    m => TimeHelper.FormatDate(m.AnalyticsDay)), false, "left", 80))
                .AddGridColumn(new GridColumn("小时", "Hour", GridServiceFun.Creat<VisitAnalyticsDayHourGroup>(
                    m => NumberHelper.NumPadLeft(m.AnalyticsDay.Hour, 2) + " - "+ NumberHelper.NumPadLeft(m.AnalyticsDay.Hour + 1, 2)), false, "center", 60))
                .AddGridColumn(new GridColumn("浏览量PV", "PageViews", GridServiceFun.Creat<VisitAnalyticsDayHourGroup>(
                    m => m.PageViews), false, "center", 80))
                .AddGridColumn(new GridColumn("IP数", "IPViews", GridServiceFun.Creat<VisitAnalyticsDayHourGroup>(
                    m => m.IPViews), false, "center", 80))
                .AddGridColumn(new GridColumn("访客数", "ClientIdViews", GridServiceFun.Creat<VisitAnalyticsDayHourGroup>(
                    m => m.ClientIdViews), false, "center", 80))
                .AddGridColumn(new GridColumn("统计时间", "AddTime", GridServiceFun.Creat<VisitAnalyticsDayHourGroup>(
                    m => TimeHelper.FormatTime(m.AddTime)), false, "center", 120))
                ;
            var contextadmin = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // All three checks must pass. With no principal or no UserModel, the grid is returned
            // without a delete button rather than failing.
            if (contextadmin != null && contextadmin.UserModel != null && AdminHelper.CheckMenus(contextadmin.UserModel, Command + "Delete").success) {
                grid.AddGridButton(new GridButton("Analytics_ApiManager", GridButtonType.Custom, "Delete", "删除", Command + "Delete", "delete", " "));
            }
            // Result-set selector defaulting to "True", with its options from
            // VisitAnalyticsListManager.GetIsPageOrApiList.
            grid.AddGridSearch(new GridSearch(DoNetControl.Select, false, "IsPage", "结果集", "True", 150, VisitAnalyticsListManager.GetIsPageOrApiList(), ""));
            // MinCount and MaxCount bound the page-view count.
            grid.AddGridSearch(new GridSearch(DoNetControl.Number, false, "MinCount", "最小浏览量", "", 10, "", ""));
            grid.AddGridSearch(new GridSearch(DoNetControl.Number, true, "MaxCount", "最大浏览量", "", 10, "", ""));
            grid.AddGridSearch(new GridSearch(DoNetControl.Input, true, "MinTime", "开始日期", "", 0, "", ""));
            // The label marks the end date as exclusive, so MaxTime is the first day not covered.
            grid.AddGridSearch(new GridSearch(DoNetControl.Input, true, "MaxTime", "结束日期(不含)", "", 0, "", ""));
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
