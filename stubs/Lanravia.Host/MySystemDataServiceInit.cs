// Stand-in for the absent CMS framework that loads the module: EF6 fluent-API extensions of the data layer.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Lanravia
{
    // ---------- EF6 fluent-API extensions (static class name as used at the call site) ----------
    public static class MySystemDataServiceInit
    {
        public static PrimitivePropertyConfiguration IsUnicode(this PrimitivePropertyConfiguration p, bool unicode) { throw null; }
        public static PrimitivePropertyConfiguration HasDefaultValue(this PrimitivePropertyConfiguration p, object value) { throw null; }
        public static PrimitivePropertyConfiguration HasEnumColumnType(this PrimitivePropertyConfiguration p) { throw null; }
    }
}
