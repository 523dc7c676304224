/*
 * Builds the admin grid definition for daily visit statistics grouped by province. It is a paged
 * list of VisitAnalyticsDayProvinceGroup rows with the date, province group, IP count and record
 * time. GetGrid adds the delete button only after the admin menu check passes. It then adds the
 * result-set, province and date-range search fields.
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
    public class VisitAnalyticsDayProvinceGroupManager {
        #region 基本操作

        /// <summary>
        /// Prefix for the list action (Command + "List") and for the delete permission and action
        /// (Command + "Delete").
        /// </summary>
        private static string Command = "VisitAnalyticsDayProvinceGroup";
        /// <summary>
        /// 访问统计列表
        /// </summary>
        /// <returns></returns>
        public static FlexiGrid GetGrid() {

            // ProvinceGroup is free text from stored rows, so it is HTML-encoded before display,
            // while the numeric and date columns are only formatted.
            FlexiGrid grid = SimpleGrid("Analytics_ApiManager", Command + "List")
                 .SetUsePager(true)
                .AddGridColumn(new GridColumn("ID", "ID", GridServiceFun.Creat<VisitAnalyticsDayProvinceGroup>(m => m.ID), false, "left", 50))
                .AddGridColumn(new GridColumn("日期", "AnalyticsDay", GridServiceFun.Creat<VisitAnalyticsDayProvinceGroup>(
                    m => TimeHelper.FormatDate(m.AnalyticsDay)), false, "left", 80))
                .AddGridColumn(new GridColumn("省/直辖市", "ProvinceGroup", GridServiceFun.Creat<VisitAnalyticsDayProvinceGroup>(
                    m => EncodingHelper.HtmlEncode(m.ProvinceGroup)), false, "center", 180))
                .AddGridColumn(new GridColumn("IP数", "IPViews", GridServiceFun.Creat<VisitAnalyticsDayProvinceGroup>(
                    m => m.IPViews), false, "center", 80))
                .AddGridColumn(new GridColumn("统计时间", "AddTime", GridServiceFun.Creat<VisitAnalyticsDayProvinceGroup>(
                    m => TimeHelper.FormatTime(m.AddTime)), false, "center", 120))
                ;
            var contextadmin = AuthorizeIHelper.GetPrincipal<PermissionsAdmin>();
            // The delete button appears only when a principal with a UserModel exists and
            // CheckMenus succeeds for the delete command.
            if (contextadmin != null && contextadmin.UserModel != null && AdminHelper.CheckMenus(contextadmin.UserModel, Command + "Delete").success) {
                grid.AddGridButton(new GridButton("Analytics_ApiManager", GridButtonType.Custom, "Delete", "删除", Command + "Delete", "delete", " "));
            }

            grid.AddGridSearch(new GridSearch(DoNetControl.Select, false, "IsPage", "结果集", "True", 150, VisitAnalyticsListManager.GetIsPageOrApiList(), ""));
            // Text filter on the stored province group value.
            grid.AddGridSearch( new GridSearch(DoNetControl.Text, true, "ProvinceGroup", "省/直辖市分组", "", 100, "", ""));

            grid.AddGridSearch(new GridSearch(DoNetControl.Input, true, "MinTime", "开始日期", "", 0, "", ""));
            // The end date is exclusive, as its label states.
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
