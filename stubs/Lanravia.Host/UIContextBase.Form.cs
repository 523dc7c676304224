// Stand-in for the absent CMS framework that loads the module: form builder and validator
// (settings form HTML, checking posted values, copying posted fields into a model).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Web;

namespace Lanravia
{
    public class InputValidator
    {
        internal FormValidType Type { get; }
        internal string Min { get; }
        internal string Max { get; }
        internal string Message { get; }

        public InputValidator(FormValidType type, string min, string max, string message)
        {
            Type = type; Min = min; Max = max; Message = message;
        }

        /// <summary>NonNull: text length within [Min, Max]; NotConvertErrorInt: a whole number within [Min, Max].</summary>
        internal bool IsValid(string value)
        {
            value = (value ?? "").Trim();
            decimal min = decimal.Parse(Min, CultureInfo.InvariantCulture), max = decimal.Parse(Max, CultureInfo.InvariantCulture);
            if (Type == FormValidType.NotConvertErrorInt)
            {
                long number;
                return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && number >= min && number <= max;
            }
            return value.Length >= min && value.Length <= max;
        }
    }

    public abstract partial class UIContextBase
    {
        public static FormValidator SimpleFormValidator(string title, string cacheKey)
        {
            return new FormValidator(title, cacheKey);
        }

        public class FormValidator
        {
            public FormValidatorItem[] formValidatorArray = new FormValidatorItem[0];
            private readonly string title, command;
            private string group = "", postUrl = "";
            private long language;
            private bool translate;

            internal FormValidator(string title, string command) { this.title = title; this.command = command; }

            public FormValidator SetGroup(string group) { this.group = group; return this; }

            public FormValidator AddFormValidatorItem(Action<FormValidatorItemCreator> op)
            {
                var creator = new FormValidatorItemCreator();
                op(creator);
                formValidatorArray = formValidatorArray.Concat(creator.Items).ToArray();
                return this;
            }

            public FormValidator SetPostFormValidator(string controller, string action)
            {
                postUrl = FormRequest.ApiUrl(controller, action);
                return this;
            }

            public FormValidator SetLanguage(long language, bool translate)
            {
                this.language = language; this.translate = translate;
                return this;
            }

            private string Lang(string text)
            {
                return translate ? LangHelper.GetLang(language, "Manager_Main_UI", text, text, true) : text;
            }

            /// <summary>The form: one input per item, filled from the model's current values; it posts to the save call with the host's postdata.</summary>
            public KeyValuePair<MyDictionary<string, ScriptType>, string> ToSetHtml(object model)
            {
                var sb = new StringBuilder();
                sb.AppendFormat("<form class=\"layui-form\" id=\"form_{0}\" action=\"{1}\" method=\"post\" onsubmit=\"{2}\">",
                    HttpUtility.HtmlAttributeEncode(command), HttpUtility.HtmlAttributeEncode(postUrl), HttpUtility.HtmlAttributeEncode(SubmitScript()));
                sb.AppendFormat("<fieldset class=\"layui-elem-field\" data-group=\"{0}\"><legend>{1}</legend>", HttpUtility.HtmlAttributeEncode(group), HttpUtility.HtmlEncode(Lang(title)));
                foreach (var item in formValidatorArray)
                {
                    sb.Append("<div class=\"layui-form-item\">");
                    sb.AppendFormat("<label class=\"layui-form-label\" for=\"{0}\">{1}</label><div class=\"layui-input-block\">", item.Name, HttpUtility.HtmlEncode(Lang(item.Title)));
                    sb.Append(item.ToControlHtml(item.GetValue(model)));
                    sb.Append("</div></div>");
                }
                sb.AppendFormat("<div class=\"layui-form-item\"><div class=\"layui-input-block\"><button type=\"submit\" class=\"layui-btn\">{0}</button></div></div>", HttpUtility.HtmlEncode(Lang("保存")));
                sb.Append("</fieldset></form>");
                return new KeyValuePair<MyDictionary<string, ScriptType>, string>(new MyDictionary<string, ScriptType>(), sb.ToString());
            }

            private string SubmitScript()
            {
                return "postdata(this.action, $(this).serialize(), function (data) {"
                    + " if (data.success) { Alert(data.showMessage, 3, null, data.content == 'location', 'success', false, false); }"
                    + " else { Alert(data.showMessage, 3, data.content, false, 'error', false, false); } },"
                    + " true, true, null, function () { Alert('" + HttpUtility.JavaScriptStringEncode(Lang("网络错误")) + "', 3, null, false, 'error', false, false); });"
                    + " return false;";
            }

            /// <summary>Applies each item's validator to the posted text (the model's value when the field was not posted).</summary>
            public ResultModel Check(object model)
            {
                foreach (var item in formValidatorArray.Where(m => m.Validator != null))
                {
                    string value = PostHelper.GetValue(item.Name) ?? item.GetValue(model);
                    if (!item.Validator.IsValid(value))
                    {
                        return new ResultModel(command, 0, false).Set(false, 1001, Lang(item.Validator.Message));
                    }
                }
                return new ResultModel(command, 0, true);
            }

            public FormValidatorItem[] GetFormValidatorItemArray() { return formValidatorArray; }
        }

        public class FormValidatorItemCreator
        {
            internal readonly List<FormValidatorItem> Items = new List<FormValidatorItem>();

            public FormValidatorItem Creat<T>(string title, Expression<Func<T, object>> property, DoNetControl control = DoNetControl.TextBox)
            {
                var member = typeof(T).GetProperty(PropertyHelper.GetMemberName(property.Body));
                return Add(new FormValidatorItem(title, member.Name, control) { Property = member });
            }

            public FormValidatorItem Creat(string title, string name, DoNetControl control)
            {
                return Add(new FormValidatorItem(title, name, control));
            }

            private FormValidatorItem Add(FormValidatorItem item) { Items.Add(item); return item; }
        }

        public class FormValidatorItem
        {
            internal string Title { get; }
            internal string Name { get; }
            internal DoNetControl Control { get; }
            /// <summary>The model property the item edits; null for an item named by a plain string.</summary>
            internal PropertyInfo Property { get; set; }
            internal string DefaultValue { get; private set; } = "";
            internal Dictionary<string, string> Param { get; private set; } = new Dictionary<string, string>();
            /// <summary>Switch: "on text|off text"; other controls: the help line.</summary>
            internal string ShowTips { get; private set; } = "";
            internal string Placeholder { get; private set; } = "";
            internal InputValidator Validator { get; private set; }

            internal FormValidatorItem(string title, string name, DoNetControl control)
            {
                Title = title; Name = name; Control = control;
            }

            public FormValidatorItem SetDefaultValue(string v) { DefaultValue = v ?? ""; return this; }
            public FormValidatorItem SetParam(Dictionary<string, string> p) { Param = p; return this; }
            /// <summary>a: the help line (switch: "on text|off text"); b: the placeholder; c: the error tip, unused (the form shows the validator's message).</summary>
            public FormValidatorItem SetOnShow(string a, string b, string c = "") { ShowTips = a; Placeholder = b; return this; }
            public FormValidatorItem SetInputValidator(InputValidator v) { Validator = v; return this; }

            /// <summary>The current value as form text: the model's property, or the default value when that is empty.</summary>
            internal string GetValue(object model)
            {
                object v = Property != null && model != null && Property.DeclaringType.IsInstanceOfType(model) ? Property.GetValue(model) : null;
                string s = v is bool ? ((bool)v ? "true" : "false") : Convert.ToString(v, CultureInfo.InvariantCulture);
                return string.IsNullOrEmpty(s) ? DefaultValue : s;
            }

            internal string ToControlHtml(string value)
            {
                string name = HttpUtility.HtmlAttributeEncode(Name), v = HttpUtility.HtmlAttributeEncode(value);
                var sb = new StringBuilder();
                switch (Control)
                {
                    case DoNetControl.RadioButtonList:
                        sb.AppendFormat("<div id=\"{0}\">", name);
                        foreach (var p in Param)
                        {
                            sb.AppendFormat("<label style=\"margin-right:15px;\"><input type=\"radio\" lay-ignore name=\"{0}\" value=\"{1}\"{2} /> {3}</label>",
                                name, HttpUtility.HtmlAttributeEncode(p.Key), p.Key == value ? " checked=\"checked\"" : "", HttpUtility.HtmlEncode(p.Value));
                        }
                        sb.Append("</div>");
                        break;
                    case DoNetControl.SwitchWhiteCheckbox:
                        sb.AppendFormat("<label><input type=\"checkbox\" lay-ignore id=\"{0}\" name=\"{0}\" value=\"true\"{1} /> {2}</label>",
                            name, value == "true" ? " checked=\"checked\"" : "", HttpUtility.HtmlEncode(ShowTips.Split('|')[0]));
                        break;
                    case DoNetControl.LabelAndHidden:
                        // The default value of a label item is the module's own markup (a link), shown as is.
                        sb.AppendFormat("<div class=\"layui-form-mid\">{1}</div><input type=\"hidden\" id=\"{0}\" name=\"{0}\" value=\"{2}\" />", name, value, v);
                        break;
                    case DoNetControl.TextAreaText:
                        sb.AppendFormat("<textarea class=\"layui-textarea\" id=\"{0}\" name=\"{0}\" placeholder=\"{1}\">{2}</textarea>", name, HttpUtility.HtmlAttributeEncode(Placeholder), HttpUtility.HtmlEncode(value));
                        break;
                    default:
                        sb.AppendFormat("<input type=\"text\" class=\"layui-input\" id=\"{0}\" name=\"{0}\" value=\"{1}\" placeholder=\"{2}\" />", name, v, HttpUtility.HtmlAttributeEncode(Placeholder));
                        break;
                }
                if (Control == DoNetControl.SwitchWhiteCheckbox ? ShowTips.Contains('|') : ShowTips != Placeholder && !string.IsNullOrEmpty(ShowTips))
                {
                    string tip = Control == DoNetControl.SwitchWhiteCheckbox ? Placeholder : ShowTips;
                    sb.AppendFormat("<div class=\"layui-word-aux\">{0}</div>", HttpUtility.HtmlEncode(tip));
                }
                return sb.ToString();
            }
        }
    }

    public static class UI
    {
        /// <summary>Posted fields into the model's properties named by the items, converted to the property types; an unticked check box posts nothing and reads false.</summary>
        public static void GetPostValue<T>(T model, UIContextBase.FormValidatorItem[] items)
        {
            foreach (var item in items.Where(m => m.Property != null && m.Property.CanWrite))
            {
                string posted = PostHelper.GetValue(item.Name);
                object value;
                if (item.Control == DoNetControl.SwitchWhiteCheckbox)
                {
                    posted = (posted ?? "").Split(',').Any(x => FormRequest.TryConvert(x, typeof(bool), out value) && (bool)value) ? "true" : "false";
                }
                if (posted != null && FormRequest.TryConvert(posted, item.Property.PropertyType, out value))
                {
                    item.Property.SetValue(model, value);
                }
            }
        }

        /// <summary>Copies the properties named by the items (only those) from model to entity.</summary>
        public static void SetChangeValue<T>(T entity, T model, UIContextBase.FormValidatorItem[] items)
        {
            foreach (var item in items.Where(m => m.Property != null && m.Property.CanWrite))
            {
                item.Property.SetValue(entity, item.Property.GetValue(model));
            }
        }
    }

    public static partial class PostHelper
    {
        /// <summary>A posted form field read as an enum member (name or number); the default when missing or not a member.</summary>
        public static T GetEnum<T>(string name, T defaultValue)
        {
            object value;
            return FormRequest.TryConvert(GetValue(name), typeof(T), out value) ? (T)value : defaultValue;
        }
    }

    public static partial class GetHelper
    {
        /// <summary>A query-string value read as an enum member (name or number); the default when missing or not a member.</summary>
        public static T GetEnum<T>(string name, T defaultValue)
        {
            object value;
            return FormRequest.TryConvert(GetValue(name), typeof(T), out value) ? (T)value : defaultValue;
        }
    }

    /// <summary>Conversion of posted text and the admin API address, shared by the form and grid builders.</summary>
    internal static class FormRequest
    {
        public static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            if (text == null) return false;
            type = Nullable.GetUnderlyingType(type) ?? type;
            text = text.Trim();
            try
            {
                if (type.IsEnum)
                {
                    if (text.Length == 0) return false;
                    value = System.Enum.Parse(type, text, true);
                    return System.Enum.IsDefined(type, value);
                }
                if (type == typeof(bool))
                {
                    value = text == "on" || text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
                    return true;
                }
                value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException || ex is InvalidCastException)
            {
                return false;
            }
        }

        /// <summary>URL of an action of the module's admin API (route api/{webId}/{controller}/{action}) for the site of the current request.</summary>
        public static string ApiUrl(string controller, string action)
        {
            object webId = null;
            var context = System.Web.HttpContext.Current;
            if (context != null)
            {
                try { webId = context.Request.RequestContext.RouteData.Values["webId"]; } catch (Exception) { }
            }
            return Common.GetRootDirectory() + "api/" + (webId ?? WebInfo.ConfiguredId) + "/" + controller + "/" + action;
        }
    }
}
