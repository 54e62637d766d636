/*
 * Stand-in for the SunnyUI control library, which no package registry serves here. It holds only
 * the members this project calls, as plain Windows Forms subclasses; UIMessageBox shows a standard
 * message box.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    public enum UIStyle { Blue }

    public enum UIMessageBoxButtons { OK }

    public enum UIDropDownStyle { DropDown, DropDownList }

    public class UILabel : Label { }

    public class UIButton : Button { }

    public class UIPanel : Panel
    {
        public ContentAlignment TextAlignment { get; set; } = ContentAlignment.MiddleCenter;
    }

    public class UISymbolButton : Button
    {
        /// <summary>Code of the icon that the real control draws beside its text; kept only.</summary>
        public int Symbol { get; set; }

        public Font TipsFont { get; set; }
    }

    public class UIComboBox : ComboBox
    {
        public new UIDropDownStyle DropDownStyle
        {
            get { return base.DropDownStyle == ComboBoxStyle.DropDownList ? UIDropDownStyle.DropDownList : UIDropDownStyle.DropDown; }
            set { base.DropDownStyle = value == UIDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        /// <summary>An index past the items (as 0 with no items) is ignored and the selection stays.</summary>
        public new int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set
            {
                if (value < Items.Count)
                {
                    base.SelectedIndex = value;
                }
            }
        }
    }

    public static class UIMessageBox
    {
        public static bool Show(string message, string title, UIStyle style, UIMessageBoxButtons buttons, bool showMask, bool topMost)
        {
            return Show(message, title, MessageBoxIcon.None);
        }

        public static void ShowInfo(string message, bool showMask, bool topMost)
        {
            Show(message, "Info", MessageBoxIcon.Information);
        }

        public static void ShowSuccess(string message, bool showMask, bool topMost)
        {
            Show(message, "Success", MessageBoxIcon.Information);
        }

        public static void ShowError(string message, bool showMask, bool topMost)
        {
            Show(message, "Error", MessageBoxIcon.Error);
        }

        private static bool Show(string message, string title, MessageBoxIcon icon)
        {
            return MessageBox.Show(message, title, MessageBoxButtons.OK, icon) == DialogResult.OK;
        }
    }
}
