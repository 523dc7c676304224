// Stand-in for the absent CMS framework that loads the module: Vue page builder.
// Builder() collects template markup, data entries (raw JavaScript expressions), methods, mounted code and
// window-resize code; ToHtmlString gives the markup, ToScriptString a script that creates the Vue 3 app
// with them, applies the given ".use(...)" text and mounts it on "#" + the id.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lanravia.ViewUI
{
    public static class VueHelper
    {
        public static VueBuilder Builder() { return new VueBuilder(); }
    }

    /// <summary>the value of VueHelper.Builder().</summary>
    public class VueBuilder
    {
        string id = "app";
        readonly StringBuilder templates = new StringBuilder();
        readonly List<KeyValuePair<string, string>> data = new List<KeyValuePair<string, string>>();
        readonly List<KeyValuePair<string, string>> methods = new List<KeyValuePair<string, string>>();
        readonly StringBuilder mounted = new StringBuilder();
        readonly StringBuilder resize = new StringBuilder();

        public VueBuilder SetID(string id) { this.id = id; return this; }
        public VueBuilder AddTemplateIF(bool condition, string html) { return condition ? AddTemplate(html) : this; }
        public VueBuilder AddTemplate(string html) { templates.Append(html); return this; }
        public VueBuilder AddRawData(string name, string rawJs) { data.Add(new KeyValuePair<string, string>(name, rawJs)); return this; }
        /// <summary>name may carry its parameter list, e.g. "formatDate(dateStr)"; the body may use "that" for the app.</summary>
        public VueBuilder AddMethods(string name, string body) { methods.Add(new KeyValuePair<string, string>(name, body)); return this; }
        public VueBuilder AddMounted(string body) { mounted.AppendLine(body); return this; }
        public VueBuilder AddWindowResize(string body) { resize.AppendLine(body); return this; }

        /// <summary>The template markup; wrapped in the app's element when withContainer is true.</summary>
        public string ToHtmlString(bool withContainer)
        {
            return withContainer ? "<div id=\"" + id + "\">" + templates + "</div>" : templates.ToString();
        }

        public string ToScriptString(string appendix)
        {
            var sb = new StringBuilder("<script type=\"text/javascript\">\n");
            sb.Append("window.vue_" + id + " = Vue.createApp({\n");
            sb.Append("data() { return {\n");
            sb.Append(string.Join(",\n", data.Select(x => x.Key + ": " + x.Value)));
            sb.Append("\n}; },\nmethods: {\n");
            sb.Append(string.Join(",\n", methods.Select(x => (x.Key.Contains("(") ? x.Key : x.Key + "()") + " {\nconst that = this;\n" + x.Value + "\n}")));
            sb.Append("\n},\nmounted() {\nconst that = this;\n");
            sb.Append(mounted);
            if (resize.Length > 0)
            {
                sb.Append("window.addEventListener('resize', () => {\n").Append(resize).Append("});\n");
            }
            sb.Append("}\n})" + appendix + ".mount('#" + id + "');\n</script>");
            return sb.ToString();
        }
    }

    public static class StringBuilderExtensions
    {
        public static StringBuilder AppendIF(this StringBuilder sb, bool condition, string value) { return condition ? sb.Append(value) : sb; }
    }
}
