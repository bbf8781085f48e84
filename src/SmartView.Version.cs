/*
 * Holds a static major.minor version string on the SmartView form.
 */
using DevExpress.XtraBars.Ribbon;

namespace SmartView
{
    public partial class SmartView : RibbonForm
    {
        public static string GPMajorMinorVersion = "10.00";
    }
}
