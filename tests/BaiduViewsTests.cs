/*
 * Checks that the Baidu Tongji report views exist as .cshtml files under the output folder's
 * Views/Manager/BaiduTongji. Application start writes all of them from manifest resources, and a
 * page action rewrites its own view when the file is gone. The last test renders a report table
 * and counts its row tags.
 */
using System;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using Lanravia.Controllers;
using Lanravia.Models;
using Xunit;

namespace Lanravia.Analytics.Tests
{
    /// <summary>The 13 Baidu Tongji report views: exported from the module's resources at start and on demand.</summary>
    public class BaiduViewsTests
    {
        /// <summary>
        /// The view names, each mapped to BaiduTongji{name}.cshtml on disk and to a manifest
        /// resource with the same file name.
        /// </summary>
        static readonly string[] Names = { "SiteList", "TrendAnalysis", "OverviewSource", "RealTimeVisitors", "AllSources", "SearchEngines",
            "SearchKeywords", "ExternalLinks", "VisitedPages", "EntryPages", "VisitedDomains", "RegionProvince", "RegionCountry" };

        static string ViewFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Views", "Manager", "BaiduTongji", "BaiduTongji" + name + ".cshtml");
        }

        [Fact]
        public void StartExportsTheThirteenViewsFromTheResources()
        {
            // Deleting the files first means that the comparison below proves they were written by
            // this start.
            foreach (var name in Names) File.Delete(ViewFile(name));
            new AnalyticsGlobalRegister().Application_Start(null, EventArgs.Empty);

            var assembly = typeof(AnalyticsGlobalRegister).Assembly;
            foreach (var name in Names)
            {
                // The resource name is the view's folder path with dots in place of slashes, under
                // Lanravia.Analytics.
                using (var reader = new StreamReader(assembly.GetManifestResourceStream("Lanravia.Analytics.Views.Manager.BaiduTongji.BaiduTongji" + name + ".cshtml")))
                {
                    Assert.Equal(reader.ReadToEnd(), File.ReadAllText(ViewFile(name)));
                }
            }
            Assert.True(BaiduTongjiHelper.isExportBaiduTongjiViews);
        }

        [Fact]
        public void PageActionRewritesItsDeletedViewAndNamesViewAndModel()
        {
            // All views are exported first, so only the deleted TrendAnalysis file is missing when
            // the action runs.
            BaiduTongjiHelper.ExportAllBaiduTongjiViews();
            File.Delete(ViewFile("TrendAnalysis"));

            var result = Assert.IsType<ViewResult>(new Analytics_ManagerController().BaiduTongjiTrendAnalysis(1));

            // The view is given by its app-relative path rather than found from the action name.
            Assert.Equal("~/Views/Manager/BaiduTongji/BaiduTongjiTrendAnalysis.cshtml", result.ViewName);
            Assert.IsType<BaiduTongjiModel>(result.Model);
            Assert.True(File.Exists(ViewFile("TrendAnalysis")));
        }

        [Fact]
        public void ReportTableClosesItsHeaderBodyAndSumRows()
        {
            var html = new BaiduTongjiConfigModel().AddRows("t", "t1", "data.list", new System.Collections.Generic.List<BaiduTongjiDataTableModel> {
                new BaiduTongjiDataTableModel { Title = "a", Field = "a", Value = "item.a" } }).ToString();
            // <tr[ >] matches only opening tags, with or without attributes; three openings and
            // three closings show that the header, body and sum rows are each closed.
            Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(html, "<tr[ >]").Count);
            Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(html, "</tr>").Count);
        }
    }
}
