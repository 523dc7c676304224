/*
 * Declares three enums: a display mode valued 0 to 3, a Baidu account mode valued 0 to 4 that the
 * configuration page reads through "lid", and a time granularity numbered 0 to 3 in declaration
 * order.
 */
using System;
using System.ComponentModel;

namespace Lanravia.Enum
{
    /// <summary>
    /// 分析方式
    /// </summary>
    public enum SystemShowTongjiMode
    {
        不显示 = 0,
        显示百度统计 = 1,
        显示本地页面统计 = 2,
        显示本地API统计 = 3,

    }

    /// <summary>
    /// 百度统计账号类型
    /// </summary>
    public enum BaiduTongjiAccountMode
    {
        未设置 = 0,
        百度账号30天手动更新Token = 1,
        百度商业账号30天手动更新Token = 2,

        百度账号开发者 = 3,
        百度商业账号开发者 = 4,
    }

    /// <summary>
    /// 趋势分析的比较类型枚举
    /// </summary>
    public enum BaiduTongjiTrendTimeGran
    {
        /// <summary>
        /// Each Description attribute carries a display label for its member.
        /// </summary>
        [Description("小时")]
        hour,
        [Description("天")]
        day,
        [Description("周")]
        week,
        [Description("月")]
        month
    }

}
