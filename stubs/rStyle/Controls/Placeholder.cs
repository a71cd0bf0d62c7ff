// Stand-in for the host framework's controls namespace (rStyle is not here): the parts import it
// and use nothing from it.
namespace rStyle.Controls
{
    public class Placeholder
    {
    }
}
