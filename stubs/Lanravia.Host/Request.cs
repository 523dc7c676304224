// Stand-in for the absent CMS framework that loads the module: form and query-string readers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Lanravia
{
    public static partial class PostHelper
    {
        public static int GetInt(string name, int defaultValue) { throw null; }
        public static List<long> GetLongList(string name, char separator) { throw null; }
    }

    public static partial class GetHelper
    {
    }
}
