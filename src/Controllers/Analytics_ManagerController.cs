/*
 * Serves the back-office analytics pages for one site. Each action takes a webId, resolves it to a
 * WebInfo and answers 404 when Check404(true) fails. The Baidu statistics actions build a
 * BaiduTongjiModel and fill its ScriptCss from SetPageScripts. They then render through
 * GetEmbeddedView, which first makes sure the matching .cshtml exists under Views\Manager. The
 * configuration action loads the stored VisitAnalyticsConfig, builds a form for the chosen account
 * mode and renders the shared Add view. The remaining list actions turn a manager's grid into
 * markup plus its script list and render the shared List view.
 */
using Lanravia.BLL;
using Lanravia.Enum;
using Lanravia.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace Lanravia.Controllers
{
    /// <summary>
    /// 统计分析管理控制器
    /// </summary>
    public class Analytics_ManagerController : ManagerDefaultController
    {
        #region 智能方法 百度统计

        /// <summary>
        /// 获取视图文件并返回HTML内容
        /// </summary>
        /// <param name="viewName">视图名称</param>
        /// <param name="model">模型数据</param>
        /// <returns>HTML内容</returns>
        private ActionResult GetEmbeddedView(string viewName, object model)
        {
            // Only path building and view export sit inside this try. View returns a ViewResult
            // that MVC renders after this method has returned, so errors raised inside the Razor
            // view itself are not caught here.
            try
            {
                // Physical folder relative to the application base directory, matching the virtual
                // ~/Views/Manager/ prefix used when rendering below.
                var viewsFolder = @"Views\Manager";
                // Both slashes and dots become backslashes, so "BaiduTongji/BaiduTongjiSiteList"
                // maps to "BaiduTongji\BaiduTongjiSiteList.cshtml". A dot inside a view name would
                // also turn into a folder separator.
                var viewPath = viewName.Replace("/", "\\").Replace(".", "\\") + ".cshtml";
                // Joins base directory, Views\Manager and the relative file, e.g.
                // <base>\Views\Manager\BaiduTongji\BaiduTongjiSiteList.cshtml. The path is only
                // consulted once the export flag is already set.
                var fullPath = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, viewsFolder), viewPath);

                //调用百度统计方法前执行导出视图文件到Views目录下
                if (!BaiduTongjiHelper.isExportBaiduTongjiViews)
                {
                    // While the helper's flag is false, the full set of views is exported, whether
                    // or not this one file already exists.
                    BaiduTongjiHelper.ExportAllBaiduTongjiViews();
                }
                else
                {
                    //检测文件是否存在 如果存在则跳过生成视图
                    if (!System.IO.File.Exists(fullPath))
                    {
                        // Once the flag is set, only a missing file triggers an export, and only
                        // of the requested view.
                        BaiduTongjiHelper.ExportSingleBaiduTongjiView(viewName);
                    }
                }

                ViewData.Model = model;
                // Rendered by virtual path, so the name passed in must match where the export step
                // placed the file.
                return View("~/Views/Manager/" + viewName + ".cshtml", model);
            }
            catch (System.Exception ex)
            {
                // Export or path failures become a plain text response carrying the exception
                // message instead of an error page.
                return Content("读取视图文件失败: " + ex.Message);
            }
        }

        /// <summary>
        /// 设置页面的脚本
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private StringBuilder SetPageScripts(BaiduTongjiModel item)
        {
            // Output starts with the iframe script built from the model's "main" system URL,
            // followed by the resource tags.
            StringBuilder sb = new StringBuilder();
            sb.Append(ScriptHelper.GetInIframeScript(item.GetSysUrl("main")));

            // Local files get a ?t= suffix from the ticks of the cached config's LastTime, so
            // their URLs change whenever that time changes and browsers fetch them again. The
            // unpkg entries carry no such suffix. Entries are written jQuery and Vue first, then
            // layui-vue, ECharts and vue-echarts, then the local CSS files.
            sb.Append(ScriptHelper.GetScriptPath(new MyDictionary<string, ScriptType> {
            //jquery js
            { Common.GetRootDirectory()  + Common.ScriptPath + "js/jQuery/jquery.min.js" + "?t=" + WebConfigManager.GetConfigByCache().LastTime.Ticks.ToString(), ScriptType.JS},
            { "https://unpkg.com/vue@3/dist/vue.global.js", ScriptType.JS },

            //layui js
            { "https://unpkg.com/@layui/layui-vue/lib/index.css", ScriptType.CSS},
            { "https://unpkg.com/@layui/layui-vue", ScriptType.JS},
            //echarts
            { "https://unpkg.com/echarts/dist/echarts.min.js", ScriptType.JS},
            { "https://unpkg.com/vue-echarts/dist/index.min.js", ScriptType.JS},
            
            { Common.GetRootDirectory() + Common.ScriptPath + "js/layui/append/append.css" + "?t=" + WebConfigManager.GetConfigByCache().LastTime.Ticks.ToString(), ScriptType.CSS},
            //统一的右侧公共band样式
            { "/content/manager/" + SystemUIHelper.GetUIFolder() + "/css/right.css" + "?t=" + WebConfigManager.GetConfigByCache().LastTime.Ticks.ToString(), ScriptType.CSS},
            }));

            // Returned as a StringBuilder rather than a string so the region actions can append
            // more before assigning ScriptCss.
            return sb;
        }

        /// <summary>
        /// 站点列表
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiSiteList", true, false)]
        [Description("百度统计站点列表")]
        public ActionResult BaiduTongjiSiteList(long webId)
        {
            // Cached lookup of the site by id; the result goes straight into Check404.
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            // Check404(true) returning false ends the request with a 404 before any model or view
            // work. The same guard opens every action in this controller.
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }


            // The second argument is the page title. The two empty strings are passed the same way
            // in every Baidu action here.
            var model = new BaiduTongjiModel(webInfo, "站点列表", "", "");
            // The model has to exist before the scripts are built, because SetPageScripts reads
            // its "main" system URL.
            model.ScriptCss = new HtmlString(SetPageScripts(model).ToString());
            // The view name serves both as the export key for BaiduTongjiHelper and as the path
            // under ~/Views/Manager/.
            return GetEmbeddedView("BaiduTongji/BaiduTongjiSiteList", model);

        }

        /// <summary>
        /// 趋势分析（主要数据概览，访问量，访客数，浏览量，跳出率，新访客数，老访客数）
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiTrendAnalysis", true, false)]
        [Description("趋势分析数据")]
        public ActionResult BaiduTongjiTrendAnalysis(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }


            // Same flow as the site list, with its own title. The PageAdminValidate key matches
            // the action name here, as in every Baidu action.
            var model = new BaiduTongjiModel(webInfo, "趋势分析数据", "", "");
            model.ScriptCss = new HtmlString(SetPageScripts(model).ToString());
            // Exported on demand like the other Baidu views if the file is missing.
            return GetEmbeddedView("BaiduTongji/BaiduTongjiTrendAnalysis", model);
        }


        /// <summary>
        /// 网站概况来源数据 趋势分析的子数据 来源分析 概览部分
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiOverviewSource", true, false)]
        [Description("网站概况来源数据")]
        public ActionResult BaiduTongjiOverviewSource(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }


            // Same guard, model and script set as the trend page; only title and view differ.
            var model = new BaiduTongjiModel(webInfo, "网站概况来源数据", "", "");
            model.ScriptCss = new HtmlString(SetPageScripts(model).ToString());
            // When checked for export this resolves on disk to
            // Views\Manager\BaiduTongji\BaiduTongjiOverviewSource.cshtml.
            return GetEmbeddedView("BaiduTongji/BaiduTongjiOverviewSource", model);
        }


        /// <summary>
        /// 实时访客
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiRealTimeVisitors", true, false)]
        [Description("实时访客")]
        public ActionResult BaiduTongjiRealTimeVisitors(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }

            // Gets exactly the same script set as every other Baidu page; nothing in this action
            // varies per visitor or per time.
            var model = new BaiduTongjiModel(webInfo, "实时访客", "", "");
            model.ScriptCss = new HtmlString(SetPageScripts(model).ToString());
            return GetEmbeddedView("BaiduTongji/BaiduTongjiRealTimeVisitors", model);
        }


        /// <summary>
        /// 全部来源
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiAllSources", true, false)]
        [Description("全部来源")]
        public ActionResult BaiduTongjiAllSources(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }

            // Same pattern, with the all-sources title and view.
            var model = new BaiduTongjiModel(webInfo, "全部来源", "", "");
            model.ScriptCss = new HtmlString(SetPageScripts(model).ToString());
            return GetEmbeddedView("BaiduTongji/BaiduTongjiAllSources", model);
        }

        /// <summary>
        /// 搜索引擎
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiSearchEngines", true, false)]
        [Description("搜索引擎")]
        public ActionResult BaiduTongjiSearchEngines(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }

            // Same pattern, with the search engine title and view.
            var model = new BaiduTongjiModel(webInfo, "搜索引擎", "", "");
            model.ScriptCss = new HtmlString(SetPageScripts(model).ToString());
            return GetEmbeddedView("BaiduTongji/BaiduTongjiSearchEngines", model);
        }


        /// <summary>
        /// 搜索词
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiSearchKeywords", true, false)]
        [Description("搜索词")]
        public ActionResult BaiduTongjiSearchKeywords(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }

            // Same pattern, with the search keyword title and view.
            var model = new BaiduTongjiModel(webInfo, "搜索词", "", "");
            model.ScriptCss = new HtmlString(SetPageScripts(model).ToString());
            return GetEmbeddedView("BaiduTongji/BaiduTongjiSearchKeywords", model);
        }


        /// <summary>
        /// 外部链接
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiExternalLinks", true, false)]
        [Description("外部链接")]
        public ActionResult BaiduTongjiExternalLinks(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }

            // Same pattern, with the external link title and view.
            var model = new BaiduTongjiModel(webInfo, "外部链接", "", "");
            model.ScriptCss = new HtmlString(SetPageScripts(model).ToString());
            return GetEmbeddedView("BaiduTongji/BaiduTongjiExternalLinks", model);
        }



        /// <summary>
        /// 受访页面
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiVisitedPages", true, false)]
        [Description("受访页面")]
        public ActionResult BaiduTongjiVisitedPages(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }

            // Same pattern, with the visited page title and view.
            var model = new BaiduTongjiModel(webInfo, "受访页面", "", "");
            model.ScriptCss = new HtmlString(SetPageScripts(model).ToString());
            return GetEmbeddedView("BaiduTongji/BaiduTongjiVisitedPages", model);
        }


        /// <summary>
        /// 入口页面
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiEntryPages", true, false)]
        [Description("入口页面")]
        public ActionResult BaiduTongjiEntryPages(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }

            // Same pattern, with the entry page title and view.
            var model = new BaiduTongjiModel(webInfo, "入口页面", "", "");
            model.ScriptCss = new HtmlString(SetPageScripts(model).ToString());
            return GetEmbeddedView("BaiduTongji/BaiduTongjiEntryPages", model);
        }


        /// <summary>
        /// 受访域名
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiVisitedDomains", true, false)]
        [Description("受访域名")]
        public ActionResult BaiduTongjiVisitedDomains(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }


            // Same pattern, with the visited domain title and view.
            var model = new BaiduTongjiModel(webInfo, "受访域名", "", "");
            model.ScriptCss = new HtmlString(SetPageScripts(model).ToString());
            return GetEmbeddedView("BaiduTongji/BaiduTongjiVisitedDomains", model);
        }


        /// <summary>
        /// 地域分布按省
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiRegionProvince", true, false)]
        [Description("地域分布按省")]
        public ActionResult BaiduTongjiRegionProvince(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }


            var model = new BaiduTongjiModel(webInfo, "地域分布按省", "", "");
            // Unlike the other Baidu pages, the builder is kept in a local variable so more
            // resources can be appended before it becomes ScriptCss.
            StringBuilder sb = SetPageScripts(model);
            // The dictionary is empty, so this adds only whatever GetScriptPath emits for no
            // entries.
            sb.Append(ScriptHelper.GetScriptPath(new MyDictionary<string, ScriptType> {}));
            model.ScriptCss = new HtmlString(sb.ToString());
            return GetEmbeddedView("BaiduTongji/BaiduTongjiRegionProvince", model);
        }

        /// <summary>
        /// 地域分布按国家
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("BaiduTongjiRegionCountry", true, false)]
        [Description("地域分布按国家")]
        public ActionResult BaiduTongjiRegionCountry(long webId)
        {
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }


            var model = new BaiduTongjiModel(webInfo, "地域分布按国家", "", "");
            // Same shape as the province page: shared scripts first, then an append.
            StringBuilder sb = SetPageScripts(model);
            // Also an empty dictionary, as on the province page.
            sb.Append(ScriptHelper.GetScriptPath(new MyDictionary<string, ScriptType> { }));
            model.ScriptCss = new HtmlString(sb.ToString());
            return GetEmbeddedView("BaiduTongji/BaiduTongjiRegionCountry", model);
        }

        #endregion

        #region 统计分析配置

        /// <summary>
        /// 网站访问统计分析配置修改页
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("VisitAnalyticsConfig", true, false)]
        [Description("统计分析配置")]
        public ActionResult VisitAnalyticsConfig(long webId)
        {
            //===========验证数据===========
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }
            // AddModel rather than BaiduTongjiModel, because this page renders the generic Add
            // view instead of an exported Baidu view.
            var model = new AddModel(webInfo, "统计分析配置", "", "");
            // Reads a stored configuration through GetModelbyAsc.
            var item = VisitAnalyticsConfigManager.GetModelbyAsc();
            
            // With nothing stored yet, a fresh VisitAnalyticsConfig lets the form render default
            // values instead of failing on null.
            if (item == null)
            {
                item = new VisitAnalyticsConfig();
            }
            // The account mode is read from "lid", with the stored or default mode passed as the
            // second argument. This is how the reload script below switches the form to another
            // mode without saving anything.
            item.BaiduAccountMode = GetHelper.GetEnum<BaiduTongjiAccountMode>("lid", item.BaiduAccountMode);

            //====================
            KeyValuePair<MyDictionary<string, ScriptType>, string> itemModel = VisitAnalyticsConfigManager.GetFormValidator(item.BaiduAccountMode, "1").SetPostFormValidator("Analytics_ApiManager", "VisitAnalyticsConfig").SetLanguage(webInfo.Language, webInfo.AddEditTranslate).ToSetHtml(item);            
            // The form is built for the selected account mode with "1" and set to post to
            // VisitAnalyticsConfig on Analytics_ApiManager. It is then translated and filled from
            // item. Value holds the form markup and Key the scripts the form needs.
            model.FormItemList = new HtmlString(itemModel.Value);
            StringBuilder sb = new StringBuilder();
            // Iframe script first, then the required scripts merged with the form's own list
            // through Lanravia_AddRangeOrCover.
            sb.Append(ScriptHelper.GetInIframeScript(model.GetSysUrl("main")));
            sb.Append(ScriptHelper.GetScriptPath(SystemUIHelper.GetRequiredScriptList(true).Lanravia_AddRangeOrCover(itemModel.Key)));
            // Changing the account mode radio list reloads the page with ?lid=<checked value>,
            // which feeds the "lid" read above and rebuilds the form for that mode.
            sb.Append(ScriptHelper.GetJqueryScript(ScriptHelper.GetBindScript("#BaiduAccountMode", "change", "loadTips('loading...', null); window.location.href=\"?lid=\"+$(this).find(\"input:checked\").val();", false, 0), ""));
            model.ScriptCss = new HtmlString(sb.ToString());
            // Rendered through the shared Add view, which receives FormItemList and ScriptCss on
            // the model.
            return View("~/Views/Manager/Add.cshtml", model);
        }

        #endregion

        #region 统计日

        /// <summary>
        /// 网站统计分析列表
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("VisitAnalyticsDayList", true, false)]
        [Description("网站统计分析列表")]
        public ActionResult VisitAnalyticsDayList(long webId)
        {
            //===========验证数据===========
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }
            // ListModel paired with the shared List view; the grid comes from
            // VisitAnalyticsDayManager.
            var model = new ListModel(webInfo, "网站统计分析列表", "", "");
            // The grid is translated with the site's language and five translation tables. ToHtml
            // then yields a pair: Value is the grid markup, Key the scripts it depends on.
            KeyValuePair<MyDictionary<string, ScriptType>, string> itemList = VisitAnalyticsDayManager.GetGrid().SetLanguage(webInfo.Language, webInfo.ListSearchTranslate, webInfo.ListButtonTranslate, webInfo.ListGridTranslate, webInfo.AlertTranslate).ToHtml();
            model.Content = new HtmlString(itemList.Value);
            StringBuilder sb = new StringBuilder();
            sb.Append(ScriptHelper.GetInIframeScript(model.GetSysUrl("main")));
            // The grid's script list is merged into the required list so the List view gets both
            // in one set.
            sb.Append(ScriptHelper.GetScriptPath(SystemUIHelper.GetRequiredScriptList(true).Lanravia_AddRangeOrCover(itemList.Key)));
            model.ScriptCss = new HtmlString(sb.ToString());
            return View("~/Views/Manager/List.cshtml", model);
        }
        #endregion

        #region 统计时

        /// <summary>
        /// 网站统计分时分析列表
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("VisitAnalyticsDayHourGroupList", true, false)]
        [Description("网站统计分时分析列表")]
        public ActionResult VisitAnalyticsDayHourGroupList(long webId)
        {
            //===========验证数据===========
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }
            var model = new ListModel(webInfo, "网站统计分时分析列表", "", "");
            // Same steps as the day list, with the hourly grid from
            // VisitAnalyticsDayHourGroupManager.
            KeyValuePair<MyDictionary<string, ScriptType>, string> itemList = VisitAnalyticsDayHourGroupManager.GetGrid().SetLanguage(webInfo.Language, webInfo.ListSearchTranslate, webInfo.ListButtonTranslate, webInfo.ListGridTranslate, webInfo.AlertTranslate).ToHtml();
            model.Content = new HtmlString(itemList.Value);
            StringBuilder sb = new StringBuilder();
            sb.Append(ScriptHelper.GetInIframeScript(model.GetSysUrl("main")));
            sb.Append(ScriptHelper.GetScriptPath(SystemUIHelper.GetRequiredScriptList(true).Lanravia_AddRangeOrCover(itemList.Key)));
            model.ScriptCss = new HtmlString(sb.ToString());
            // Shares List.cshtml with the other grid pages; only Content and ScriptCss differ.
            return View("~/Views/Manager/List.cshtml", model);
        }
        #endregion

        #region 统计省区统计

        /// <summary>
        /// 网站统计省区分析列表
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("VisitAnalyticsDayProvinceGroupList", true, false)]
        [Description("网站统计省区分析列表")]
        public ActionResult VisitAnalyticsDayProvinceGroupList(long webId)
        {
            //===========验证数据===========
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }
            var model = new ListModel(webInfo, "网站统计省区分析列表", "", "");
            // Same steps as the day list, with the province grid from
            // VisitAnalyticsDayProvinceGroupManager.
            KeyValuePair<MyDictionary<string, ScriptType>, string> itemList = VisitAnalyticsDayProvinceGroupManager.GetGrid().SetLanguage(webInfo.Language, webInfo.ListSearchTranslate, webInfo.ListButtonTranslate, webInfo.ListGridTranslate, webInfo.AlertTranslate).ToHtml();
            model.Content = new HtmlString(itemList.Value);
            StringBuilder sb = new StringBuilder();
            sb.Append(ScriptHelper.GetInIframeScript(model.GetSysUrl("main")));
            sb.Append(ScriptHelper.GetScriptPath(SystemUIHelper.GetRequiredScriptList(true).Lanravia_AddRangeOrCover(itemList.Key)));
            model.ScriptCss = new HtmlString(sb.ToString());
            // Shares List.cshtml with the other grid pages.
            return View("~/Views/Manager/List.cshtml", model);
        }
        #endregion

        #region 统计访问列表

        /// <summary>
        /// 网站访问列表
        /// </summary>
        /// <param name="webId"></param>
        /// <returns></returns>
        [HttpGet]
        [PageAdminValidate("VisitAnalyticsListList", true, false)]
        [Description("网站访问列表")]
        public ActionResult VisitAnalyticsListList(long webId)
        {
            //===========验证数据===========
            WebInfo webInfo = WebInfoManager.GetModelbyCacheId(webId);
            if (!webInfo.Check404(true))
            {
                return new HttpNotFoundResult();
            }
            var model = new ListModel(webInfo, "网站访问列表", "", "");
            // Same steps as the day list, with the visit record grid from
            // VisitAnalyticsListManager.
            KeyValuePair<MyDictionary<string, ScriptType>, string> itemList = VisitAnalyticsListManager.GetGrid().SetLanguage(webInfo.Language, webInfo.ListSearchTranslate, webInfo.ListButtonTranslate, webInfo.ListGridTranslate, webInfo.AlertTranslate).ToHtml();
            model.Content = new HtmlString(itemList.Value);
            StringBuilder sb = new StringBuilder();
            sb.Append(ScriptHelper.GetInIframeScript(model.GetSysUrl("main")));
            sb.Append(ScriptHelper.GetScriptPath(SystemUIHelper.GetRequiredScriptList(true).Lanravia_AddRangeOrCover(itemList.Key)));
            model.ScriptCss = new HtmlString(sb.ToString());
            // Rendered through the same List view as the three grid pages above.
            return View("~/Views/Manager/List.cshtml", model);
        }
        #endregion

    }
}
