// Stand-in for DevExpress.Utils, DevExpress.LookAndFeel, DevExpress.Data, DevExpress.Xpo.DB,
// DevExpress.XtraSplashScreen, DevExpress.XtraWaitForm and DevExpress.XtraLayout:
// enums, appearance/format settings, image collections, skins (stored only), wait form and layout helpers,
// written on System.Windows.Forms from the program's call sites.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True = 0, False = 1, Default = 2 }

    public enum FormatType { None, Numeric, DateTime, Custom }


    /// <summary>Display format of a column: a FormatType plus a plain ("n2", "d") or composite ("{0:#,##0.00}") format string.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = string.Empty;

        public string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return string.Empty;
            return Format(value, FormatType == FormatType.None ? string.Empty : FormatString);
        }

        /// <summary>Formats a value with a plain or composite .NET format string.</summary>
        public static string Format(object value, string format)
        {
            if (value == null || value is DBNull) return string.Empty;
            try
            {
                if (string.IsNullOrEmpty(format)) return Convert.ToString(value, CultureInfo.CurrentCulture);
                if (format.Contains("{0")) return string.Format(CultureInfo.CurrentCulture, format, value);
                if (value is IFormattable f) return f.ToString(format, CultureInfo.CurrentCulture);
                return value.ToString();
            }
            catch (FormatException)
            {
                return value.ToString();
            }
        }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
    }


    /// <summary>Font and colours of one visual element; Font is never null.</summary>
    public class AppearanceObject
    {
        private Font _font;
        public event EventHandler Changed;
        public Font Font
        {
            get { return _font ?? Control.DefaultFont; }
            set { _font = value; Options.UseFont = value != null; Changed?.Invoke(this, EventArgs.Empty); }
        }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        internal bool HasFont => _font != null;
    }

    /// <summary>An image list; usable as a tree's StateImageList.</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly ImageList _list = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        public ImageCollection() { Images = new Images(this); }
        public ImageCollection(IContainer container) : this() { container?.Add(this); }
        public Images Images { get; }
        public ImageList ImageList => _list;
        internal List<Image> Items { get; } = new List<Image>();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class Images : IEnumerable
    {
        private readonly ImageCollection _owner;
        internal Images(ImageCollection owner) { _owner = owner; }
        public int Count => _owner.Items.Count;
        public Image this[int index] => index >= 0 && index < _owner.Items.Count ? _owner.Items[index] : null;
        public int Add(Image image)
        {
            _owner.Items.Add(image);
            if (image != null) _owner.ImageList.Images.Add(image);
            return _owner.Items.Count - 1;
        }
        public IEnumerator GetEnumerator() => _owner.Items.GetEnumerator();
    }

    /// <summary>Image source helper: an ImageCollection.</summary>
    internal static class ImageSource
    {
        public static Image Get(object images, int index)
        {
            if (index < 0 || images == null) return null;
            if (images is ImageCollection ic) return ic.Images[index];
            return null;
        }
    }

    public class ToolTipController : Component
    {
        public ToolTipController() { }
        public ToolTipController(IContainer container) { container?.Add(this); }

        private readonly System.Windows.Forms.ToolTip _tip = new System.Windows.Forms.ToolTip();
        private string _shown;

        /// <summary>Shows the hint at a screen point, over the active window.</summary>
        public void ShowHint(string toolTip, Point cursorPosition)
        {
            var form = Form.ActiveForm ?? (Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null);
            if (form == null || toolTip == _shown) return;
            _shown = toolTip;
            var p = form.PointToClient(cursorPosition);
            _tip.Show(toolTip, form, p.X + 12, p.Y + 18);
        }

        public void HideHint()
        {
            if (_shown == null) return;
            _shown = null;
            var form = Form.ActiveForm ?? (Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null);
            if (form != null) _tip.Hide(form);
        }
    }

}

namespace DevExpress.LookAndFeel
{

    /// <summary>Skin settings: the skin name is stored; WinForms draws its own look.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public string SkinName { get; set; } = "DevExpress Style";
        /// <summary>
        /// SetSkinStyle only records the name and repaints nothing. In DevExpress, changing the
        /// skin restyles every skinned control.
        /// </summary>
        public void SetSkinStyle(string skinName) { SkinName = skinName; }
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }
        public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
    }
}

namespace DevExpress.Data
{
    /// <summary>Sort direction; numbers are stored by the program (1 ascending, 2 descending).</summary>
    public enum ColumnSortOrder { None = 0, Ascending = 1, Descending = 2 }

    /// <summary>Summary kinds; numbers are stored by the program (6 = none).</summary>
    public enum SummaryItemType { Sum = 0, Min = 1, Max = 2, Count = 3, Average = 4, Custom = 5, None = 6 }

    public enum UnboundColumnType { Bound = 0, Integer = 1, Decimal = 2, DateTime = 3, String = 4, Boolean = 5, Object = 6 }

}

namespace DevExpress.Xpo.DB
{
    /// <summary>Marker type: the program only names it in typeof().</summary>
    public class ConnectionProviderSql { }
}

namespace DevExpress.XtraWaitForm
{
    /// <summary>Base class of a wait form.</summary>
    public class WaitForm : Form { }


}

namespace DevExpress.XtraSplashScreen
{
    /// <summary>Shows an instance of the given wait form type modelessly over the parent form.</summary>
    public class SplashScreenManager : Component
    {
        private readonly Form _parent;
        private readonly Type _waitFormType;
        private Form _form;

        /// <summary>
        /// useFadeIn and useFadeOut are ignored, so the wait form appears and closes without any
        /// fade. ShowWaitForm shows the form on the calling thread. The DevExpress manager runs its
        /// wait form on a thread of its own.
        /// </summary>
        public SplashScreenManager(Form parentForm, Type waitFormType, bool useFadeIn, bool useFadeOut)
        {
            _parent = parentForm;
            _waitFormType = waitFormType;
        }

        public bool IsSplashFormVisible => _form != null && !_form.IsDisposed && _form.Visible;

        public void ShowWaitForm()
        {
            if (IsSplashFormVisible) return;
            var type = _waitFormType ?? typeof(DevExpress.XtraWaitForm.WaitForm);
            _form = (Form)Activator.CreateInstance(type);
            _form.ShowInTaskbar = false;
            if (_parent != null && _parent.IsHandleCreated && _parent.Visible)
            {
                _form.StartPosition = FormStartPosition.Manual;
                var b = _parent.Bounds;
                _form.Location = new Point(b.Left + (b.Width - _form.Width) / 2, b.Top + (b.Height - _form.Height) / 2);
                _form.Show(_parent);
            }
            else
            {
                _form.StartPosition = FormStartPosition.CenterScreen;
                _form.Show();
            }
            _form.Refresh();
        }

        public void CloseWaitForm()
        {
            if (_form == null) return;
            var f = _form;
            _form = null;
            if (!f.IsDisposed) { f.Close(); f.Dispose(); }
        }
    }
}

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
}

namespace DevExpress.XtraLayout
{
    using DevExpress.XtraLayout.Utils;

    public class BaseLayoutItem
    {
        internal Control Control { get; set; }
        private LayoutVisibility _visibility;
        public LayoutVisibility Visibility
        {
            get { return _visibility; }
            // Only Never hides the control in this stub. OnlyInCustomization also leaves the
            // control visible at runtime, whereas DevExpress shows such items only while the
            // layout is being customized.
            set { _visibility = value; if (Control != null) Control.Visible = value != LayoutVisibility.Never; }
        }
    }

    /// <summary>A plain container: each child control is its own layout item.</summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
        private readonly Dictionary<Control, BaseLayoutItem> _items = new Dictionary<Control, BaseLayoutItem>();
        public BaseLayoutItem GetItemByControl(Control control)
        {
            if (control == null || !Controls.Contains(control)) return null;
            if (!_items.TryGetValue(control, out var item)) _items[control] = item = new BaseLayoutItem { Control = control };
            return item;
        }
        /// <summary>
        /// BeginInit and EndInit do nothing, and the panel never positions its children. The
        /// DevExpress LayoutControl sizes and arranges its controls through its item tree.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}
