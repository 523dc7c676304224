// Host admin client script (stand-in for the CMS's): posting to the admin API, messages, dialogs, loading tips.
(function (window, $) {
    function tip(text) {
        if (window.layui && layui.layer) { return layui.layer.msg(text); }
        window.alert(text);
    }

    // Posts data to an admin API call and hands the answer (success, code, showMessage, content) to the callbacks.
    // isJson: send data as a JSON body; showLoading: show a loading tip while waiting; loadingText: its text.
    window.postdata = function (url, data, onSuccess, isJson, showLoading, loadingText, onError) {
        var loading = showLoading ? window.loadTips(loadingText || "loading...") : null;
        $.ajax({
            url: url,
            type: "POST",
            data: isJson ? JSON.stringify(data || {}) : data,
            contentType: isJson ? "application/json; charset=utf-8" : "application/x-www-form-urlencoded; charset=utf-8",
            dataType: "json"
        }).done(function (res) {
            if (res && res.isNeedLogin) { window.top.location.href = "/"; return; }
            if (onSuccess) { onSuccess(res); }
        }).fail(function (xhr) {
            var res = xhr.responseJSON || { success: false, code: xhr.status, showMessage: xhr.statusText || "request failed" };
            if (onError) { onError(res); } else { window.Alert(res.showMessage); }
        }).always(function () {
            if (loading !== null) { window.closeTips(loading); }
        });
    };

    // Shows a message; then runs the callback (after OK) if given.
    window.Alert = function (message, callback) {
        if (window.layui && layui.layer) {
            layui.layer.alert(String(message), function (index) { layui.layer.close(index); if (callback) { callback(); } });
        } else {
            window.alert(message);
            if (callback) { callback(); }
        }
    };

    // Opens HTML (or a URL when isUrl) in a dialog with the title.
    window.OpenHtml = function (title, html, width, height, isUrl) {
        if (window.layui && layui.layer) {
            return layui.layer.open({ type: isUrl ? 2 : 1, title: title, content: html, area: [(width || 800) + "px", (height || 500) + "px"], shadeClose: true });
        }
        var w = window.open(isUrl ? html : "", "_blank");
        if (!isUrl && w) { w.document.write(html); }
        return w;
    };

    // Shows a loading tip with the text; returns its handle for closeTips. timeout (ms) closes it by itself.
    window.loadTips = function (text, timeout) {
        if (window.layui && layui.layer) {
            return layui.layer.msg(text || "loading...", { icon: 16, shade: 0.1, time: timeout || 0 });
        }
        var div = $("<div class=\"host-tips\"></div>").text(text || "loading...").appendTo(document.body);
        if (timeout) { setTimeout(function () { div.remove(); }, timeout); }
        return div;
    };

    window.closeTips = function (handle) {
        if (handle === null || handle === undefined) { return; }
        if (window.layui && layui.layer && typeof handle === "number") { layui.layer.close(handle); } else if (handle.remove) { handle.remove(); }
    };

    if (window.layui) { layui.use(["layer"], function () { }); }
    window.hostTip = tip;
})(window, jQuery);
