// Stand-in for the absent CMS framework that loads the module: grid and form builders.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Lanravia
{
    // ---------- grid / form builder ----------
    public enum DoNetControl
    {
        Select, SelectList, Input, Text, Number, Date,
        RadioButtonList, LabelAndHidden, SwitchWhiteCheckbox, TextBox, TextAreaText
    }

    public enum GridButtonType { Custom, Delete }

    public enum FormValidType { NonNull, NotConvertErrorInt }

    public class GridServiceFun
    {
        public static GridServiceFun Creat<T>(Func<T, object> fun) { throw null; }
    }

    public class GridColumn
    {
        public GridColumn(string title, string field, GridServiceFun fun, bool b1, string align, int width, bool b2 = false, bool b3 = false, string s = "") { }
    }

    public class GridButton
    {
        public GridButton(string controller, GridButtonType type, string action, string text, string command, string icon, string s) { }
    }

    public class GridSearch
    {
        public GridSearch(DoNetControl control, bool b, string name, string title, string defaultValue, int width = 0, Dictionary<string, string> list = null, string s = "") { }
        public GridSearch(DoNetControl control, bool b, string name, string title, string defaultValue, int width, string list, string s) { }
    }

    public class InputValidator
    {
        public InputValidator(FormValidType type, string min, string max, string message) { }
    }

    public abstract class UIContextBase
    {
        public static FlexiGrid SimpleGrid(string controller, string command) { throw null; }
        public static FormValidator SimpleFormValidator(string title, string cacheKey) { throw null; }

        public class FlexiGrid
        {
            public FlexiGrid SetUsePager(bool b) { throw null; }
            public FlexiGrid AddGridColumn(GridColumn c) { throw null; }
            public FlexiGrid AddGridButton(GridButton b) { throw null; }
            public FlexiGrid AddGridSearch(GridSearch s) { throw null; }
            public FlexiGrid SetLanguage(long language, bool search, bool button, bool grid, bool alert) { throw null; }
            public KeyValuePair<MyDictionary<string, ScriptType>, string> ToHtml() { throw null; }
            public object ToResultJson<T>(int page, long total, IEnumerable<T> rows) { throw null; }
        }

        public class FormValidator
        {
            public FormValidatorItem[] formValidatorArray;
            public FormValidator SetGroup(string group) { throw null; }
            public FormValidator AddFormValidatorItem(Action<FormValidatorItemCreator_NameUnknown> op) { throw null; }
            public FormValidator SetPostFormValidator(string controller, string action) { throw null; }
            public FormValidator SetLanguage(long language, bool translate) { throw null; }
            public KeyValuePair<MyDictionary<string, ScriptType>, string> ToSetHtml(object model) { throw null; }
            public ResultModel Check(object model) { throw null; }
            public FormValidatorItem[] GetFormValidatorItemArray() { throw null; }
        }

        public class FormValidatorItemCreator_NameUnknown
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
}
