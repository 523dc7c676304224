/*
 * Turns a raw entry-pages statistics result into the return model. Page labels from items[0] are
 * paired by position with metric rows from items[1], and the pageSum and sum summary items are
 * filled from the first row of their own lists. Each metric's column position is found once with
 * GetStringIndex against result.fields. Those same positions are then reused for every page row
 * and both summary rows. Every metric is stored as a string, and absent cells become empty
 * strings.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lanravia
{
    public abstract partial class IBaiduTongjiService
    {
        /// <summary>
        /// Static and stateless: the output depends only on result, and each call builds a new
        /// model whose summary items and list are created up front, so callers never get null
        /// members.
        /// </summary>
        protected static BaiduTongjiResponse.ReturnEntryPagesModel ConvertData(BaiduTongjiResponse.GetEntryPagesResultModel result)
        {
            var targetModel = new BaiduTongjiResponse.ReturnEntryPagesModel()
            {
                total = 0,
                offset = 0,
                pageSum = new BaiduTongjiResponse.ReturnEntryPagesResultItemModel(),
                sum = new BaiduTongjiResponse.ReturnEntryPagesResultItemModel(),
                list = new List<BaiduTongjiResponse.ReturnEntryPagesResultItemModel>()
            };

            // A null result skips everything below and returns the model with zero total and
            // offset, empty summary items and an empty list.
            if (result != null)
            {
                targetModel.total = result.total;
                targetModel.offset = result.offset;
                #region 字段索引

                // fieldOffset is passed unchanged to every GetStringIndex call below, so changing
                // it moves every column position at once.
                int fieldOffset = -1;

                // Each returned position selects a cell in page rows and summary rows alike; a
                // position past a row's end makes ElementAtOrDefault yield null, and the property
                // becomes an empty string.
                var vcIndex = GetStringIndex(result.fields, fieldOffset, "visit_count", 0);
                var visitorCountIndex = GetStringIndex(result.fields, fieldOffset, "visitor_count", 1);
                var nvIndex = GetStringIndex(result.fields, fieldOffset, "new_visitor_count", 2);
                var nvrIndex = GetStringIndex(result.fields, fieldOffset, "new_visitor_ratio", 3);
                var ipcIndex = GetStringIndex(result.fields, fieldOffset, "ip_count", 4);
                var brIndex = GetStringIndex(result.fields, fieldOffset, "bounce_ratio", 5);
                var avtIndex = GetStringIndex(result.fields, fieldOffset, "avg_visit_time", 6);
                var avpIndex = GetStringIndex(result.fields, fieldOffset, "avg_visit_pages", 7);
                var tcIndex = GetStringIndex(result.fields, fieldOffset, "trans_count", 8);
                var trIndex = GetStringIndex(result.fields, fieldOffset, "trans_ratio", 9);
                var outpcIndex = GetStringIndex(result.fields, fieldOffset, "out_pv_count", 10);

                #endregion

                // The loop reads both items[0] and items[1], so a list with fewer than two entries
                // skips the page list entirely and leaves it empty.
                if (result.items != null && result.items.Count > 1)
                {
                    int rowIndex = 0;
                    // Iteration is driven by items[0], so there is one list entry per page label
                    // even when items[1] has fewer rows; extra rows in items[1] are never read.
                    foreach (var p in result.items.FirstOrDefault())
                    {
                        // The first element of each label entry carries name and pageId, read
                        // dynamically; appending an empty string turns a null into "" instead of
                        // leaving the property null.
                        dynamic pageInfo = p?.FirstOrDefault();

                        var targetItem = new BaiduTongjiResponse.ReturnEntryPagesResultItemModel()
                        {
                            visit_page_url = pageInfo?.name + "",
                            pageId = pageInfo?.pageId + ""
                        };

                        // Metric rows sit in items[1] in the same order as page labels in
                        // items[0], so rowIndex pairs them by position; a missing row leaves that
                        // page with only its URL and id.
                        List<dynamic> rowData = result.items?.ElementAtOrDefault(1)?.ElementAtOrDefault(rowIndex);
                        if (rowData != null)
                        {
                            // Cells are dynamic, so + "" converts numbers or other values through
                            // their string form and turns a missing cell into "".
                            targetItem.visit_count = rowData.ElementAtOrDefault(vcIndex) + "";
                            targetItem.visitor_count = rowData.ElementAtOrDefault(visitorCountIndex) + "";
                            targetItem.new_visitor_count = rowData.ElementAtOrDefault(nvIndex) + "";
                            targetItem.new_visitor_ratio = rowData.ElementAtOrDefault(nvrIndex) + "";
                            targetItem.ip_count = rowData.ElementAtOrDefault(ipcIndex) + "";
                            targetItem.bounce_ratio = rowData.ElementAtOrDefault(brIndex) + "";
                            targetItem.avg_visit_time = rowData.ElementAtOrDefault(avtIndex) + "";
                            targetItem.avg_visit_pages = rowData.ElementAtOrDefault(avpIndex) + "";
                            targetItem.trans_count = rowData.ElementAtOrDefault(tcIndex) + "";
                            targetItem.trans_ratio = rowData.ElementAtOrDefault(trIndex) + "";
                            targetItem.out_pv_count = rowData.ElementAtOrDefault(outpcIndex) + "";
                        }

                        targetModel.list.Add(targetItem);
                        // Advanced for every label, including those without a row, so later labels
                        // stay aligned with their rows.
                        rowIndex++;
                    }
                }

                // The fixed label and pageId are set whenever pageSum exists, even if it holds no
                // row, in which case the metrics are left unset.
                if (result.pageSum != null)
                {
                    targetModel.pageSum.visit_page_url = "当前汇总";
                    targetModel.pageSum.pageId = "pageLandingPagesSum";
                    List<string> rowData = result.pageSum.FirstOrDefault();
                    if (rowData != null)
                    {
                        // Summary rows are typed as strings, so ?? "" replaces a missing cell here
                        // instead of string concatenation.
                        targetModel.pageSum.visit_count = rowData.ElementAtOrDefault(vcIndex) ?? "";
                        targetModel.pageSum.visitor_count = rowData.ElementAtOrDefault(visitorCountIndex) ?? "";
                        targetModel.pageSum.new_visitor_count = rowData.ElementAtOrDefault(nvIndex) ?? "";
                        targetModel.pageSum.new_visitor_ratio = rowData.ElementAtOrDefault(nvrIndex) ?? "";
                        targetModel.pageSum.ip_count = rowData.ElementAtOrDefault(ipcIndex) ?? "";
                        targetModel.pageSum.bounce_ratio = rowData.ElementAtOrDefault(brIndex) ?? "";
                        targetModel.pageSum.avg_visit_time = rowData.ElementAtOrDefault(avtIndex) ?? "";
                        targetModel.pageSum.avg_visit_pages = rowData.ElementAtOrDefault(avpIndex) ?? "";
                        targetModel.pageSum.trans_count = rowData.ElementAtOrDefault(tcIndex) ?? "";
                        targetModel.pageSum.trans_ratio = rowData.ElementAtOrDefault(trIndex) ?? "";
                        targetModel.pageSum.out_pv_count = rowData.ElementAtOrDefault(outpcIndex) ?? "";
                    }
                }

                // Filled the same way as pageSum, with its own fixed label and pageId, from the
                // first row of result.sum and the column positions found above.
                if (result.sum != null)
                {
                    targetModel.sum.visit_page_url = "汇总";
                    targetModel.sum.pageId = "landingPagesSum";
                    List<string> rowData = result.sum.FirstOrDefault();
                    if (rowData != null)
                    {
                        targetModel.sum.visit_count = rowData.ElementAtOrDefault(vcIndex) ?? "";
                        targetModel.sum.visitor_count = rowData.ElementAtOrDefault(visitorCountIndex) ?? "";
                        targetModel.sum.new_visitor_count = rowData.ElementAtOrDefault(nvIndex) ?? "";
                        targetModel.sum.new_visitor_ratio = rowData.ElementAtOrDefault(nvrIndex) ?? "";
                        targetModel.sum.ip_count = rowData.ElementAtOrDefault(ipcIndex) ?? "";
                        targetModel.sum.bounce_ratio = rowData.ElementAtOrDefault(brIndex) ?? "";
                        targetModel.sum.avg_visit_time = rowData.ElementAtOrDefault(avtIndex) ?? "";
                        targetModel.sum.avg_visit_pages = rowData.ElementAtOrDefault(avpIndex) ?? "";
                        targetModel.sum.trans_count = rowData.ElementAtOrDefault(tcIndex) ?? "";
                        targetModel.sum.trans_ratio = rowData.ElementAtOrDefault(trIndex) ?? "";
                        targetModel.sum.out_pv_count = rowData.ElementAtOrDefault(outpcIndex) ?? "";
                    }
                }
            }

            // The returned model is always non-null, whatever parts of result were missing.
            return targetModel;
        }
    }
}
