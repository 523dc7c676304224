// Host admin client script (stand-in for the CMS's): posting to the admin API, messages, dialogs, loading tips.
(function (window, $) {
    function layer() { return window.layui && layui.layer ? layui.layer : null; }

    // Posts data (a form string or an object, sent as form fields) to an admin API call and hands the answer
    // (success, code, showMessage, content, isNeedLogin) to onSuccess, or a failed request to onError.
    // async: false waits for the answer; showLoading: a loading tip while waiting, with loadingText.
    window.postdata = function (url, data, onSuccess, async, showLoading, loadingText, onError) {
        var loading = showLoading ? window.loadTips(loadingText || "loading...", null) : null;
        $.ajax({
            url: url,
            type: "POST",
            async: async !== false,
            data: data,
            dataType: "json"
        }).done(function (res) {
            if (onSuccess) { onSuccess(res); }
        }).fail(function (xhr) {
            var res = xhr.responseJSON || { success: false, code: xhr.status, showMessage: xhr.statusText || "request failed" };
            if (onError) { onError(res); } else { window.Alert(res.showMessage, 3, null, false, "error", false, false); }
        }).always(function () {
            window.closeTips(loading);
        });
    };

    // Shows a message (type "success" or "error") for `seconds` (0: until closed). content: id of a field to focus
    // afterwards; reload: reload the page afterwards; inTop: show it in the top window; closeFrame: then close the
    // dialog this page is shown in.
    window.Alert = function (message, seconds, content, reload, type, inTop, closeFrame) {
        var w = inTop && window.top.layui ? window.top : window;
        var after = function () {
            if (content && typeof content === "string" && document.getElementById(content)) { document.getElementById(content).focus(); }
            if (closeFrame && window.parent !== window && window.parent.layui) { window.parent.layui.layer.close(window.parent.layui.layer.getFrameIndex(window.name)); }
            if (reload) { window.location.reload(); }
        };
        var l = w.layui && w.layui.layer;
        if (l) {
            var icon = type === "success" ? 1 : type === "error" ? 2 : 0;
            if (seconds > 0) { l.msg(String(message), { icon: icon, time: seconds * 1000 }, after); }
            else { l.alert(String(message), { icon: icon }, function (index) { l.close(index); after(); }); }
        } else {
            window.alert(message);
            after();
        }
    };

    // Opens a URL (or HTML) in a dialog of the given size (e.g. "90%" or 800).
    window.OpenHtml = function (content, width, height) {
        var size = function (v, d) { return v === undefined || v === null ? d : (typeof v === "number" ? v + "px" : v); };
        var isUrl = /^(\/|https?:)/.test(String(content));
        var l = layer();
        if (l) {
            return l.open({ type: isUrl ? 2 : 1, title: false, content: content, area: [size(width, "800px"), size(height, "500px")], shadeClose: true });
        }
        var w = window.open(isUrl ? content : "", "_blank");
        if (!isUrl && w) { w.document.write(content); }
        return w;
    };

    // Shows a loading tip; returns its handle for closeTips. timeout (ms) closes it by itself.
    window.loadTips = function (text, timeout) {
        var l = layer();
        if (l) { return l.msg(text || "loading...", { icon: 16, shade: 0.1, time: timeout || 0 }); }
        var div = $("<div class=\"host-tips\"></div>").text(text || "loading...").appendTo(document.body);
        if (timeout) { setTimeout(function () { div.remove(); }, timeout); }
        return div;
    };

    window.closeTips = function (handle) {
        if (handle === null || handle === undefined) { return; }
        var l = layer();
        if (l && typeof handle === "number") { l.close(handle); } else if (handle.remove) { handle.remove(); }
    };

    if (window.layui) { layui.use(["layer"], function () { }); }
})(window, jQuery);
