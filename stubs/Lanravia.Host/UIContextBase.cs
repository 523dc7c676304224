// Stand-in for the absent CMS framework that loads the module: controls and button kinds shared by the grid and form builders.

namespace Lanravia
{
    public enum DoNetControl
    {
        Select, SelectList, Input, Text, Number, Date,
        RadioButtonList, LabelAndHidden, SwitchWhiteCheckbox, TextBox, TextAreaText
    }

    public enum GridButtonType { Custom, Delete }

    public enum FormValidType { NonNull, NotConvertErrorInt }
}
