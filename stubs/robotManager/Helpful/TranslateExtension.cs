// Stand-in for the host framework's control translation (robotManager is not here).
using System.Windows.Controls;

namespace robotManager.Helpful
{
    public static class TranslateExtension
    {
        public static void Translate(this ContentControl control)
        {
            var text = control.Content as string;
            if (text != null)
                control.Content = robotManager.Translate.Get(text);
        }

        public static void Translate(this TextBlock textBlock)
        {
            textBlock.Text = robotManager.Translate.Get(textBlock.Text);
        }
    }
}
