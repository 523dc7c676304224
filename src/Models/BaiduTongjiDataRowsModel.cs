using System;

namespace Lanravia.Models
{
    /// <summary>
    /// 百度统计-结果
    /// </summary>
    [Serializable]
    public class BaiduTongjiDataRowsModel
    {
        /// <summary>
        /// HTML源码
        /// </summary>
        public string Html { get; set; }
        /// <summary>
        /// 页面加载完成项
        /// </summary>
        public string Mounted { get; set; }
        /// <summary>
        /// 计算属性
        /// </summary>
        public string Comptued { get; set; }
        /// <summary>
        /// 额外函数
        /// </summary>
        public string Methods { get; set; }
    }
}
