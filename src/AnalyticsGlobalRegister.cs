/*
 * Exports every Baidu Tongji view when the application starts; application end does nothing.
 */
using System;
using Lanravia;

namespace Lanravia
{
    /// <summary>
    /// 网站统计-系统全局注册
    /// </summary>
    public class AnalyticsGlobalRegister : IGlobalRegister
    {
        /// <summary>
        /// 启动时触发
        /// </summary>
        public void Application_Start(object sender, EventArgs e)
        {
            // A failed export is caught and logged as its message plus stack trace, so it does not
            // propagate out of Application_Start.
            try
            {
                BaiduTongjiHelper.ExportAllBaiduTongjiViews();
            }
            catch (Exception err)
            {
                LogHelper.Write("导出百度统计的视图失败：" + err.Message);
                LogHelper.Write(err.StackTrace);
            }
        }

        public void Application_End(object sender, EventArgs e)
        {

        }
    }
}
