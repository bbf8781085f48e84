using System.Drawing;

namespace SmartView.Properties
{
    /// <summary>
    /// The program's icons, embedded beside this file (blank placeholders).
    /// </summary>
    internal static class Resources
    {
        internal static Icon print_preview => LoadIcon("print_preview.ico");

        internal static Icon filter_edit => LoadIcon("filter_edit.ico");

        private static Icon LoadIcon(string name)
        {
            return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("SmartView.Properties." + name));
        }
    }
}
