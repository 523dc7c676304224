// Host admin client script (stand-in for the CMS's): posting to the admin API, messages, dialogs, loading tips, shown with
// layui's layer (every admin page loads layui before this script).
(function (window, $) {
    function layer() { return window.layui.layer; }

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
            if (loading !== null) { layer().close(loading); }
        });
    };

    // Shows a message (type "success" or "error") for `seconds`, then focuses the field whose id is content, or reloads
    // the page when reload. The module's calls always pass false for inTop and closeFrame.
    window.Alert = function (message, seconds, content, reload, type, inTop, closeFrame) {
        layer().msg(String(message), { icon: type === "success" ? 1 : 2, time: seconds * 1000 }, function () {
            if (content && typeof content === "string" && document.getElementById(content)) { document.getElementById(content).focus(); }
            if (reload) { window.location.reload(); }
        });
    };

    // Opens a URL in a dialog of the given size (e.g. "90%").
    window.OpenHtml = function (url, width, height) {
        return layer().open({ type: 2, title: false, content: url, area: [width, height], shadeClose: true });
    };

    // Shows a loading tip; returns its index for layer.close. timeout (ms) closes it by itself.
    window.loadTips = function (text, timeout) {
        return layer().msg(text, { icon: 16, shade: 0.1, time: timeout || 0 });
    };
})(window, jQuery);
