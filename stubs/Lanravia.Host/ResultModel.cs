// Stand-in for the absent CMS framework that loads the module: result object of every manager and API call.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Lanravia
{
    // ---------- result object ----------
    public class ResultModel
    {
        public ResultModel(string command, int code = 0, bool success = false) { }
        public bool success;
        public object content;
        public string showMessage;
        public ResultModel Set(bool success, int code, string showMessage, object content = null) { throw null; }
        public ResultModel Set(string command) { throw null; }
        public ResultModel SetCurrentPostLang() { throw null; }
    }
}
