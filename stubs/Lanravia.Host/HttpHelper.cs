// Stand-in for the absent CMS framework that loads the module: HTTP client.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Lanravia
{
    public class HttpHelper
    {
        public static HttpHelper GetHttpHelper(bool flag = true) { throw null; }
        public KeyValuePair<bool, string> GetWithStatus(string url, int timeout = 0) { throw null; }
        public KeyValuePair<bool, string> PostWithStatus(string url, string body) { throw null; }
    }
}
