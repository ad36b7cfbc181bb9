// Stand-in for the Nevron UI controls: WinForms controls with the members the plug-in uses.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Nevron.UI.WinForm.Controls
{
    public enum ColorScheme { Control, Dark }

    public enum CommandStyle { Button, ComboBox }

    public class CommandEventArgs : EventArgs { }

    public class NPalette
    {
        public Color Control = SystemColors.Control;
        public ColorScheme Scheme;
    }

    public static class NUIManager
    {
        public static NPalette Palette = new NPalette();

#pragma warning disable 67 // raised when the host's palette changes
        public static event EventHandler GlobalPaletteChange;
#pragma warning restore 67
    }

    public class NComboBox : ComboBox { }

    public class NButton : Button { }

    public class NTabPage : TabPage { }

    public class NDataGridView : DataGridView { }

    /// <summary>A toolbar: a panel that holds the commands' hosted controls.</summary>
    public class NToolbar : FlowLayoutPanel
    {
        public NPalette Palette = new NPalette();
    }

    public class NCommandProperties
    {
        public CommandStyle Style;
        public string Text;
    }

    /// <summary>The items of a combo box command, kept in its hosted ComboBox.</summary>
    public class NComboBoxItems
    {
        readonly ComboBox box;

        internal NComboBoxItems(ComboBox box)
        {
            this.box = box;
        }

        public IList CheckedItems
        {
            get { return box.SelectedItem == null ? new object[0] : new[] { box.SelectedItem }; }
        }

        public void Clear() { box.Items.Clear(); }

        public int Add(object item) { return box.Items.Add(item); }

        public int IndexOf(object item) { return box.Items.IndexOf(item); }

        /// <summary>Moves the item at oldIndex to newIndex; false when either index is out of range.</summary>
        public bool SetIndex(int oldIndex, int newIndex)
        {
            if (oldIndex < 0 || newIndex < 0 || oldIndex >= box.Items.Count || newIndex >= box.Items.Count) return false;
            object item = box.Items[oldIndex];
            box.Items.RemoveAt(oldIndex);
            box.Items.Insert(newIndex, item);
            return true;
        }
    }

    /// <summary>A toolbar command that hosts a ComboBox.</summary>
    public class NComboBoxCommand
    {
        public readonly ComboBox HostedControl = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public readonly NCommandProperties Properties = new NCommandProperties();
        public readonly NComboBoxItems Items;

        public NComboBoxCommand()
        {
            Items = new NComboBoxItems(HostedControl);
        }

        public string ControlText
        {
            get { return HostedControl.SelectedItem == null ? "" : HostedControl.SelectedItem.ToString(); }
        }
    }
}
