// Stand-in for the absent CMS framework that loads the module: grid builder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Lanravia
{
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

    public abstract partial class UIContextBase
    {
        public static FlexiGrid SimpleGrid(string controller, string command) { throw null; }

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
    }
}
