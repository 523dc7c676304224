// Stand-in for the absent CMS framework that loads the module: EF6 fluent-API extensions of the data layer.
using System.Data.Entity.ModelConfiguration.Configuration;

namespace Lanravia
{
    // Static class name as used at the call site.
    public static class MySystemDataServiceInit
    {
        /// <summary>Unicode concerns text columns only: a non-text column's configuration is passed on as it is.</summary>
        public static PrimitivePropertyConfiguration IsUnicode(this PrimitivePropertyConfiguration p, bool unicode) { return p; }

        /// <summary>Records the column's default value as the column annotation "DefaultValue" and passes the configuration on.</summary>
        public static PrimitivePropertyConfiguration HasDefaultValue(this PrimitivePropertyConfiguration p, object value)
        {
            return p.HasColumnAnnotation("DefaultValue", value);
        }

        /// <summary>An enum is stored as its integer value.</summary>
        public static PrimitivePropertyConfiguration HasEnumColumnType(this PrimitivePropertyConfiguration p) { return p.HasColumnType("int"); }
    }
}
