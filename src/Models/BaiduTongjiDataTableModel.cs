using System;

namespace Lanravia.Models
{
    /// <summary>
    /// 百度统计-结果表格
    /// </summary>
    [Serializable]
    public class BaiduTongjiDataTableModel
    {
        /// <summary>
        /// 表头
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 字段
        /// </summary>
        public string Field { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; } = -1;
        /// <summary>
        /// 是否可排序
        /// </summary>
        public bool Sort { get; set; } = true;
    }
}
