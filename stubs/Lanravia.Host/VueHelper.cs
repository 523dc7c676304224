// Stand-in for the absent CMS framework that loads the module: Vue page builder.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Lanravia.ViewUI
{
    public static class VueHelper
    {
        public static VueBuilder Builder() { throw null; }
    }

    /// <summary>the value of VueHelper.Builder().</summary>
    public class VueBuilder
    {
        public VueBuilder SetID(string id) { throw null; }
        public VueBuilder AddTemplateIF(bool condition, string html) { throw null; }
        public VueBuilder AddTemplate(string html) { throw null; }
        public VueBuilder AddRawData(string name, string rawJs) { throw null; }
        public VueBuilder AddMethods(string name, string body) { throw null; }
        public VueBuilder AddMounted(string body) { throw null; }
        public VueBuilder AddWindowResize(string body) { throw null; }
        public string ToHtmlString(bool b) { throw null; }
        public string ToScriptString(string appendix) { throw null; }
    }

    public static class StringBuilderExtensions
    {
        public static StringBuilder AppendIF(this StringBuilder sb, bool condition, string value) { throw null; }
    }
}
