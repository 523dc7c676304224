using System;
using System.Web;
using Lanravia.Controllers;
using Lanravia.Models;
using Xunit;

namespace Lanravia.Analytics.Tests
{
    /// <summary>Settings page and settings save, called as the site calls them, with the request in HttpContext.Current.</summary>
    [Collection(StoreCollection.Name)]
    public class SettingsTests : IDisposable
    {
        public SettingsTests() { ClearRow(); }
        public void Dispose() { ClearRow(); System.Web.HttpContext.Current = null; }

        static void ClearRow()
        {
            MySystemData.MySystemDataServiceBase.WriteContext.DeleteEntity<VisitAnalyticsConfig>(m => m.ID > 0);
            CacheHelper.RemoveStart("VisitAnalyticsConfig");
        }

        /// <summary>Posts the form (name=value&amp;...) to the save call.</summary>
        static ResultModel Save(string form)
        {
            System.Web.HttpContext.Current = new System.Web.HttpContext(new WorkerRequest("/api/1/Analytics_ApiManager/VisitAnalyticsConfig", "", form));
            return new Analytics_ApiManagerController().VisitAnalyticsConfig(1);
        }

        static string Mode(int mode) { return "BaiduAccountMode=" + HttpUtility.UrlEncode(((Lanravia.Enum.BaiduTongjiAccountMode)mode).ToString()); }

        [Fact]
        public void SaveInsertsThenUpdatesKeepingOtherModesFields()
        {
            var before = DateTime.Now;
            var first = Save(Mode(1) + "&AccessToken=tok1&SiteID=21&EnableLogPages=true&SaveDays=7&ExcludeSuffixNames=css%0D%0Ajs");
            Assert.True(first.success, first.showMessage);
            Assert.Equal(1002, first.code);
            Assert.Equal("location", first.content);
            Assert.True(BaiduTongjiHelper.ExpiresTime >= before.AddDays(1).AddMinutes(-2)); // the Baidu service was reset
            var row = VisitAnalyticsConfigManager.GetModelbyAsc();
            Assert.Equal(new object[] { Lanravia.Enum.BaiduTongjiAccountMode.百度账号30天手动更新Token, "tok1", "21", true, false, 7 },
                new object[] { row.BaiduAccountMode, row.AccessToken, row.SiteID, row.EnableLogPages, row.EnableLogApis, row.SaveDays });
            Assert.True(VisitAnalyticsConfigManager.IsRefuseToRecord("/a/site.CSS"));

            Assert.Equal(2001, Save(Mode(3) + "&AppId=app&SecretKey=sec&AccessToken=tok3&RefreshToken=ref&SiteID=21&SaveDays=7").code);
            var second = Save(Mode(1) + "&AccessToken=tok4&SiteID=22&SaveDays=9&EnableLogApis=true");
            Assert.Equal(2001, second.code);
            row = VisitAnalyticsConfigManager.GetModelbyAsc();
            Assert.Equal(new object[] { "tok4", "22", 9, false, true, "app", "sec", "ref" },
                new object[] { row.AccessToken, row.SiteID, row.SaveDays, row.EnableLogPages, row.EnableLogApis, row.AppId, row.SecretKey, row.RefreshToken });
            Assert.Contains(PermissionsLogManager.Entries, e => e.Action == "成功修改统计分析配置");
        }

        [Theory]
        [InlineData("2", "&AccessToken=t", 1050)]
        [InlineData("2", "&Username=u", 1051)]
        [InlineData("4", "&Username=u&AccessToken=t&AppId=a", 1052)]
        [InlineData("1", "&SiteID=1", 1060)]
        [InlineData("3", "&AccessToken=t&SecretKey=s", 1061)]
        [InlineData("1", "&AccessToken=t&SaveDays=abc", 1001)]
        public void SaveRefusesIncompleteSettings(string mode, string fields, int code)
        {
            var result = Save(Mode(int.Parse(mode)) + fields);
            Assert.False(result.success);
            Assert.Equal(code, result.code);
            if (code == 1001) Assert.Equal("请输入[0-" + long.MaxValue + "]之间的数字", result.showMessage);
            Assert.Null(VisitAnalyticsConfigManager.GetModelbyAsc());
            Assert.Contains(PermissionsLogManager.Entries, e => e.Action == "修改统计分析配置失败:" + result.showMessage);
        }

        [Fact]
        public void PageShowsTheChosenModesFieldsFilledFromTheSavedRow()
        {
            Save(Mode(1) + "&AccessToken=tok1&SiteID=21&SaveDays=7&EnableLogPages=true");
            System.Web.HttpContext.Current = new System.Web.HttpContext(new WorkerRequest("/Manager/1/Analytics_Manager/VisitAnalyticsConfig", "lid=2", null));
            var view = (System.Web.Mvc.ViewResult)new Analytics_ManagerController().VisitAnalyticsConfig(1);
            var html = ((ManagerDefaultController.AddModel)view.Model).FormItemList.ToHtmlString();
            Assert.Contains("name=\"Username\" value=\"\"", html);
            Assert.Contains("name=\"AccessToken\" value=\"tok1\"", html);
            Assert.Contains("name=\"SiteID\" value=\"21\"", html);
            Assert.Contains("name=\"SaveDays\" value=\"7\"", html);
            Assert.Contains("value=\"百度商业账号30天手动更新Token\" checked=\"checked\"", html);
            Assert.Contains("id=\"EnableLogPages\" name=\"EnableLogPages\" value=\"true\" checked=\"checked\"", html);
            Assert.DoesNotContain("name=\"AppId\"", html);
            Assert.Contains("onsubmit=\"postdata(", html);
        }
    }
}
