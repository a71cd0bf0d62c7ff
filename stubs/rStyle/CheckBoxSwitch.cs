// Stand-in for the host framework's switch control (rStyle is not here): a plain check box.
using System.Windows.Controls;

namespace rStyle
{
    public class CheckBoxSwitch : CheckBox
    {
    }
}
