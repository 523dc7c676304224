// Host grid client script (stand-in for the CMS's): posts the search fields with page and rp to the grid's list call,
// renders the rows it answers (content: page, total, rows of { id, cell }), pages, and runs the grid's buttons.
(function (window, $) {
    function fields(grid, extra) {
        var data = {};
        $.each(grid.el.find(".host-grid-search").serializeArray(), function (i, f) {
            if (f.value !== "") { data[f.name] = f.value; }
        });
        return $.extend(data, extra || {});
    }

    function render(grid, content) {
        var body = grid.el.find(".host-grid-table tbody").empty();
        grid.el.find(".host-grid-all").prop("checked", false);
        if (!content || !content.rows || content.rows.length === 0) {
            body.append($("<tr><td></td></tr>").find("td").attr("colspan", grid.o.columns.length + 1).text(grid.o.texts.empty).end());
        }
        $.each((content && content.rows) || [], function (i, row) {
            var tr = $("<tr></tr>").attr("data-id", row.id);
            tr.append($("<td></td>").append($("<input type=\"checkbox\" class=\"host-grid-row\" />").val(row.id)));
            $.each(grid.o.columns, function (j, c) {
                var v = row.cell[c.field];
                var td = $("<td></td>").css("text-align", c.align).html(v === null || v === undefined ? "" : String(v));
                if (c.nowrap) { td.css("white-space", "nowrap"); }
                if (c.tip) { td.attr("title", td.text()); }
                if (c.css) { td.addClass(c.css); }
                tr.append(td);
            });
            body.append(tr);
        });
        grid.total = content ? content.total : 0;
        grid.page = content ? content.page : 1;
        if (grid.o.usePager) { pager(grid); }
    }

    function pager(grid) {
        var pages = Math.max(1, Math.ceil(grid.total / grid.rp));
        var p = grid.el.find(".host-grid-pager").empty();
        var go = function (text, page, disabled) {
            return $("<button type=\"button\" class=\"layui-btn layui-btn-xs layui-btn-primary\"></button>").text(text)
                .prop("disabled", disabled).on("click", function () { load(grid, page); });
        };
        p.append(go("«", 1, grid.page <= 1), go("‹", grid.page - 1, grid.page <= 1));
        p.append($("<span class=\"host-grid-info\"></span>").text(grid.o.texts.pager.replace("{page}", grid.page).replace("{pages}", pages).replace("{total}", grid.total)));
        p.append(go("›", grid.page + 1, grid.page >= pages), go("»", pages, grid.page >= pages));
        var rp = $("<select class=\"host-grid-rp\" lay-ignore></select>");
        $.each([10, 20, 50, 100], function (i, n) { rp.append($("<option></option>").val(n).text(n).prop("selected", n === grid.rp)); });
        rp.on("change", function () { grid.rp = parseInt($(this).val(), 10); load(grid, 1); });
        p.append(rp);
    }

    function load(grid, page) {
        window.postdata(grid.o.url, fields(grid, { page: page, rp: grid.rp }), function (res) {
            if (res.success) { render(grid, res.content); } else { window.Alert(res.showMessage, 3, null, false, "error", false, false); }
        }, true, false, null, function (res) { window.Alert(res.showMessage || grid.o.texts.error, 3, null, false, "error", false, false); });
    }

    // Client actions of the grid's buttons (data-action).
    var actions = {
        // Posts the checked ids (id=1,2,3) with the search fields (which pick the table) to the button's call, then reloads.
        Delete: function (grid, button) {
            var ids = grid.el.find(".host-grid-row:checked").map(function () { return $(this).val(); }).get();
            if (ids.length === 0) { window.Alert(grid.o.texts.select, 3, null, false, "error", false, false); return; }
            var confirmText = button.data("confirm");
            if (confirmText && !window.confirm(confirmText)) { return; }
            window.postdata(button.data("url"), fields(grid, { id: ids.join(",") }), function (res) {
                window.Alert(res.showMessage, 3, null, false, res.success ? "success" : "error", false, false);
                load(grid, grid.page);
            }, true, true, null);
        }
    };

    window.hostGrid = {
        init: function (id, options) {
            var grid = { el: $("#" + id), o: options, page: 1, rp: options.rp, total: 0 };
            grid.el.find(".host-grid-search").on("submit", function () { load(grid, 1); return false; });
            grid.el.find(".host-grid-all").on("change", function () { grid.el.find(".host-grid-row").prop("checked", this.checked); });
            grid.el.find(".host-grid-buttons button").on("click", function () {
                var action = actions[$(this).data("action")];
                if (action) { action(grid, $(this)); }
            });
            load(grid, 1);
        }
    };
})(window, jQuery);
