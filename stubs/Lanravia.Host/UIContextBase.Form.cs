// Stand-in for the absent CMS framework that loads the module: form builder and validator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Lanravia
{
    public class InputValidator
    {
        public InputValidator(FormValidType type, string min, string max, string message) { }
    }

    public abstract partial class UIContextBase
    {
        public static FormValidator SimpleFormValidator(string title, string cacheKey) { throw null; }

        public class FormValidator
        {
            public FormValidatorItem[] formValidatorArray;
            public FormValidator SetGroup(string group) { throw null; }
            public FormValidator AddFormValidatorItem(Action<FormValidatorItemCreator> op) { throw null; }
            public FormValidator SetPostFormValidator(string controller, string action) { throw null; }
            public FormValidator SetLanguage(long language, bool translate) { throw null; }
            public KeyValuePair<MyDictionary<string, ScriptType>, string> ToSetHtml(object model) { throw null; }
            public ResultModel Check(object model) { throw null; }
            public FormValidatorItem[] GetFormValidatorItemArray() { throw null; }
        }

        public class FormValidatorItemCreator
        {
            public FormValidatorItem Creat<T>(string title, Expression<Func<T, object>> property, DoNetControl control = DoNetControl.TextBox) { throw null; }
            public FormValidatorItem Creat(string title, string name, DoNetControl control) { throw null; }
        }

        public class FormValidatorItem
        {
            public FormValidatorItem SetDefaultValue(string v) { throw null; }
            public FormValidatorItem SetParam(Dictionary<string, string> p) { throw null; }
            public FormValidatorItem SetOnShow(string a, string b, string c = "") { throw null; }
            public FormValidatorItem SetInputValidator(InputValidator v) { throw null; }
        }
    }

    public static class UI
    {
        public static void GetPostValue<T>(T model, UIContextBase.FormValidatorItem[] items) { throw null; }
        public static void SetChangeValue<T>(T entity, T model, UIContextBase.FormValidatorItem[] items) { throw null; }
    }

    public static partial class PostHelper
    {
        public static T GetEnum<T>(string name, T defaultValue) { throw null; }
    }

    public static partial class GetHelper
    {
        public static T GetEnum<T>(string name, T defaultValue) { throw null; }
    }
}
