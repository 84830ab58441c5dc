// Part of the Revit host stand-in: stands in for the user at the add-ins' WinForms dialogs.
// Each script entry "Target: action; action; ..." is applied, in order, to the open form whose
// class name or caption is Target ("MessageBox" for message boxes). Actions:
//   SelectedPath=p  the folder of a folder browser ("Browse For Folder"; then click OK)
//   name=value      set a control (text box, combo box "#index" or item text, check box,
//                   radio button, numeric box, list box "#i|#j" or texts, tree view "A/B",
//                   list view "#i", tab control "#i", grid cell "grid[row,col]=value",
//                   property grid item "grid[label]=value", typed as in its editor)
//   name.check=v    check list box / tree view / list view items (same forms as above)
//   name.uncheck=v  uncheck tree view, list view and check list box items (each (un)checked as by a mouse click)
//   name            click that button (or menu item, by name or text)
//   name!Event      the control raises that event (e.g. list!DoubleClick; tree!NodeMouseDoubleClick=A/B
//                   gives its handler that node, else the selected one)
//   =Result         close the form with that DialogResult (OK, Cancel, Yes, No, ...)
// A button is clicked as by the mouse: the focus leaves the active field, whose validation may refuse
// the click. While a handler that the driver started still runs, only a dialog that it opened (the
// modal form on top) is acted on, as a user does not click a busy window.
// A message box with no entry is answered with its first button; any other modal form left
// without an entry is printed with its controls and closed with Cancel. While a command waits on
// a pick, the entries given before that pick act on open modeless forms (ApplyBefore).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RevitHost
{
    public class DialogDriver
    {
        private readonly Queue<string> m_script = new Queue<string>();
        private readonly Timer m_timer;
        private readonly HashSet<Form> m_reported = new HashSet<Form>();
        private readonly List<Form> m_busy = new List<Form>();
        private Form m_waitingForm;
        private bool m_pending;
        private int m_waitingTicks;
        private int m_taken;

        public DialogDriver(IEnumerable<string> script)
        {
            foreach (var s in script) m_script.Enqueue(s);
            m_timer = new Timer { Interval = 50 };
            m_timer.Tick += (s, e) => Step();
            m_timer.Start();
        }

        public int Remaining { get { return m_script.Count + (m_pending ? 1 : 0); } }

        public void Add(string entry) { m_script.Enqueue(entry); }

        public void Stop()
        {
            m_timer.Stop();
            foreach (var entry in m_script) Console.WriteLine("[dialog] not used: " + entry);
        }

        private static string TargetOf(string entry)
        {
            int colon = entry.IndexOf(':');
            return colon < 0 ? entry.Trim() : entry.Substring(0, colon).Trim();
        }

        /// <summary>Mono shows a form before its Load handlers end (they may pump messages): it is acted on once loaded.</summary>
        private static bool Loaded(Form f) { return (bool?)typeof(Form).GetField("is_loaded", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) ?? true; }

        /// <summary>A closed dialog's modal loop still runs (Mono waits for its quit message) inside the handler that showed it: the user can't act yet.</summary>
        private static bool Unwinding()
        {
            int loops = new System.Diagnostics.StackTrace().GetFrames().Count(f => f.GetMethod()?.Name == "ShowDialog" && f.GetMethod().DeclaringType == typeof(Form) && f.GetMethod().GetParameters().Length == 1);
            return loops > Application.OpenForms.Cast<Form>().Count(f => f.Visible && !f.IsDisposed && f.Modal);
        }

        private static bool IsMessageBox(Form f) { return f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm"; }

        private static bool Matches(Form f, string target)
        {
            if (target == "MessageBox") return IsMessageBox(f);
            return f.GetType().Name == target || f.GetType().FullName == target || f.Text == target;
        }

        private void Step()
        {
            var forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible && !f.IsDisposed && Loaded(f)).ToList();
            if (forms.Count == 0 || m_pending || Unwinding()) return;
            // The form on top: the last modal one, else the last one shown.
            var top = forms.LastOrDefault(f => f.Modal) ?? forms.Last();
            if (m_busy.Count > 0 && (!top.Modal || m_busy.Contains(top))) return;
            if (m_script.Count > 0)
            {
                var target = TargetOf(m_script.Peek());
                var form = forms.LastOrDefault(f => Matches(f, target));
                if (form != null && (!top.Modal || form == top))
                {
                    // Acted on from the form's message loop, not inside this tick, so that a
                    // click that opens another dialog leaves the timer running for that one.
                    var entry = m_script.Dequeue();
                    m_taken++;
                    m_pending = true;
                    form.BeginInvoke((Action)(() => { m_pending = false; Apply(form, entry); }));
                    m_waitingForm = null;
                    return;
                }
            }
            if (!top.Modal) return;
            if (IsMessageBox(top))
            {
                Print(top);
                Close(top, FirstButton(top));
                return;
            }
            if (m_waitingForm != top) { m_waitingForm = top; m_waitingTicks = 0; }
            if (++m_waitingTicks < 40) return;
            Print(top);
            Console.WriteLine("[dialog] no script entry for " + top.GetType().Name + ": closed with Cancel");
            Close(top, DialogResult.Cancel);
        }

        /// <summary>While a command waits on a pick: the entries given before that pick (the first count), in order, whose form is open and modeless.</summary>
        public void ApplyBefore(int count)
        {
            while (m_taken < count && m_script.Count > 0)
            {
                var target = TargetOf(m_script.Peek());
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !f.IsDisposed && !f.Modal && Matches(f, target));
                if (form == null) return;
                m_taken++;
                Apply(form, m_script.Dequeue());
                // The user then picks in the view: the window loses the activation.
                if (!form.IsDisposed) Raise(form, "OnDeactivate", EventArgs.Empty);
            }
        }

        private static DialogResult FirstButton(Form box)
        {
            var field = box.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance);
            var buttons = field == null ? MessageBoxButtons.OK : (MessageBoxButtons)field.GetValue(box);
            switch (buttons)
            {
                case MessageBoxButtons.YesNo:
                case MessageBoxButtons.YesNoCancel: return DialogResult.Yes;
                case MessageBoxButtons.RetryCancel: return DialogResult.Retry;
                case MessageBoxButtons.AbortRetryIgnore: return DialogResult.Abort;
                default: return DialogResult.OK;
            }
        }

        private static void Close(Form f, DialogResult result)
        {
            Console.WriteLine("[dialog] " + f.GetType().Name + " -> " + result);
            f.DialogResult = result;
            // Mono makes the active form a message box's Owner and never disposes the box: its
            // finalizer at exit would lay out the owner with its font freed, and crash.
            if (IsMessageBox(f)) f.Owner = null;
            if (!f.Modal) CloseModeless(f);
        }

        /// <summary>A modeless form closed as .NET closes it: the focus leaves its active field first (Mono then validates it).</summary>
        public static void CloseModeless(Form f)
        {
            var field = ActiveField(f);
            if (field != null && !(field is ButtonBase)) Raise(field, "OnLeave", EventArgs.Empty);
            f.Close();
        }

        private static Control ActiveField(ContainerControl c)
        {
            var active = c.ActiveControl;
            while (active is ContainerControl inner && inner.ActiveControl != null) active = inner.ActiveControl;
            return active;
        }

        private static void Raise(Control c, string method, EventArgs e)
        {
            c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        /// <summary>Prints the form's caption and, for a message box, its text; else its controls.</summary>
        public static void Print(Form f)
        {
            if (IsMessageBox(f))
            {
                var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Console.WriteLine("[message] " + f.Text + ": " + (text == null ? "" : text.GetValue(f)));
                return;
            }
            Console.WriteLine("[dialog] " + f.GetType().FullName + " \"" + f.Text + "\"");
            foreach (var c in All(f))
            {
                if (string.IsNullOrEmpty(c.Name) || c is Label || c is Panel || c is GroupBox || c is SplitContainer) continue;
                Console.WriteLine("[dialog]   " + c.Name + " (" + c.GetType().Name + "): " + Describe(c));
            }
        }

        private static string Describe(Control c)
        {
            if (c is CheckBox cb) return cb.Text + " = " + cb.Checked;
            if (c is RadioButton rb) return rb.Text + " = " + rb.Checked;
            if (c is ListBox lb) return "[" + string.Join(" | ", lb.Items.Cast<object>().Select(o => lb.GetItemText(o))) + "]";
            if (c is ComboBox cmb) return "\"" + cmb.Text + "\" of [" + string.Join(" | ", cmb.Items.Cast<object>().Select(o => cmb.GetItemText(o))) + "]";
            if (c is TreeView tv) return "[" + string.Join(" | ", Nodes(tv.Nodes).Select(n => n.FullPath + (n.Checked ? " (checked)" : ""))) + "]";
            if (c is ListView lv) return "[" + string.Join(" | ", lv.Items.Cast<ListViewItem>().Select(i => string.Join(",", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)) + (i.Checked ? " (checked)" : ""))) + "]";
            if (c is DataGridView g) return g.Rows.Count + " rows: " + string.Join(" / ", g.Rows.Cast<DataGridViewRow>().Take(20).Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(x => Convert.ToString(x.Value, CultureInfo.InvariantCulture)))));
            if (c is NumericUpDown n) return n.Value.ToString(CultureInfo.InvariantCulture);
            if (c is PropertyGrid pg) return "[" + string.Join(" | ", pg.SelectedObject == null ? new string[0] : TypeDescriptor.GetProperties(pg.SelectedObject).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable).Select(p => p.DisplayName + "=" + p.GetValue(pg.SelectedObject))) + "]";
            return "\"" + c.Text + "\"";
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (var c in Nodes(n.Nodes)) yield return c;
            }
        }

        private static TreeNode Node(TreeView tv, string path)
        {
            var node = Nodes(tv.Nodes).FirstOrDefault(n => n.FullPath == path.Replace("/", tv.PathSeparator)) ?? Nodes(tv.Nodes).FirstOrDefault(n => n.Text == path);
            if (node == null) throw new ArgumentException("no node " + path);
            return node;
        }

        private static IEnumerable<GridItem> GridItems(GridItem parent)
        {
            foreach (GridItem i in parent.GridItems)
            {
                yield return i;
                foreach (var c in GridItems(i)) yield return c;
            }
        }

        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (var d in All(c)) yield return d;
            }
        }

        private void Apply(Form form, string entry)
        {
            int colon = entry.IndexOf(':');
            var actions = colon < 0 ? new string[0] : entry.Substring(colon + 1).Split(';').Select(a => a.Trim()).Where(a => a.Length > 0).ToArray();
            Print(form);
            // A message box answered by its own buttons also loses its Owner (see Close).
            if (IsMessageBox(form)) form.Owner = null;
            m_busy.Add(form);
            try
            {
                foreach (var action in actions)
                {
                    Console.WriteLine("[dialog]   do " + action);
                    try
                    {
                        if (form.IsDisposed) break;
                        Do(form, action);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("[dialog]   failed: " + (ex.InnerException ?? ex).Message);
                    }
                }
            }
            finally { m_busy.Remove(form); }
        }

        private static void Do(Form form, string action)
        {
            if (action.StartsWith("="))
            {
                Close(form, (DialogResult)Enum.Parse(typeof(DialogResult), action.Substring(1), true));
                return;
            }
            int eq = action.IndexOf('=');
            int bang = action.IndexOf('!');
            if (bang > 0 && (eq < 0 || bang < eq))
            {
                // name!Event[=node]: the control raises that event as the user would, with the arguments its handler takes.
                var target = Find(form, action.Substring(0, bang));
                if (target == null) throw new ArgumentException("no control " + action.Substring(0, bang));
                var ev = action.Substring(bang + 1, (eq < 0 ? action.Length : eq) - bang - 1);
                var on = target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).First(m => m.Name == "On" + ev && m.GetParameters().Length == 1);
                var type = on.GetParameters()[0].ParameterType;
                var tv = target as TreeView;
                var node = tv == null ? null : eq < 0 ? tv.SelectedNode : Node(tv, action.Substring(eq + 1).Trim());
                int clicks = ev.Contains("DoubleClick") ? 2 : 1;
                object args = type == typeof(TreeNodeMouseClickEventArgs) ? new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, clicks, 0, 0)
                    : type == typeof(TreeViewEventArgs) ? new TreeViewEventArgs(node)
                    : type == typeof(MouseEventArgs) ? new MouseEventArgs(MouseButtons.Left, clicks, 0, 0, 0) : (object)EventArgs.Empty;
                on.Invoke(target, new[] { args });
                return;
            }
            if (eq < 0)
            {
                var item = MenuItems(form).FirstOrDefault(i => i.Name == action || i.Text == action);
                var button = Find(form, action) as ButtonBase;
                if (button == null && item != null) { item.PerformClick(); return; }
                if (button == null) throw new ArgumentException("no button " + action);
                if (button is Button b) Click(form, b);
                else if (button is CheckBox cb) cb.Checked = !cb.Checked;
                else if (button is RadioButton rb) rb.Checked = true;
                return;
            }
            var name = action.Substring(0, eq).Trim();
            var value = action.Substring(eq + 1).Trim();
            bool uncheck = name.EndsWith(".uncheck"), check = uncheck || name.EndsWith(".check");
            if (check) name = name.Substring(0, name.LastIndexOf('.'));
            string cell = null;
            int bracket = name.IndexOf('[');
            if (bracket > 0) { cell = name.Substring(bracket + 1).TrimEnd(']'); name = name.Substring(0, bracket); }
            var control = Find(form, name);
            if (control == null && name == "SelectedPath" && SetFolder(form, value)) return;
            if (control == null) throw new ArgumentException("no control " + name);
            Set(control, value, check, cell, !uncheck);
        }

        /// <summary>Mono's folder browser (a form with a FolderBrowserTreeView): the folder that its OK returns.</summary>
        private static bool SetFolder(Form form, string path)
        {
            var tree = All(form).OfType<TreeView>().FirstOrDefault(c => c.GetType().Name == "FolderBrowserTreeView");
            var dialog = tree == null ? null : tree.GetType().GetField("parentDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree) as FolderBrowserDialog;
            if (dialog == null) return false;
            dialog.SelectedPath = path;
            tree.SelectedNode = null;
            return true;
        }

        private static IEnumerable<ToolStripItem> MenuItems(Form form)
        {
            var strips = All(form).OfType<ToolStrip>().Concat(All(form).Select(c => c.ContextMenuStrip).Where(m => m != null));
            var stack = new Stack<ToolStripItem>(strips.SelectMany(t => t.Items.Cast<ToolStripItem>()));
            while (stack.Count > 0)
            {
                var item = stack.Pop();
                yield return item;
                if (item is ToolStripDropDownItem d) foreach (ToolStripItem c in d.DropDownItems) stack.Push(c);
            }
        }

        private static readonly FieldInfo s_dialogResult = typeof(Form).GetField("dialog_result", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>A click as the mouse and .NET make it: the focus moves to the button, so the field it leaves is
        /// validated and may refuse the click; the button's DialogResult is the form's before the Click handlers run
        /// (they may set it back to None) and closes the form after them (Mono would close it before they run).</summary>
        private static void Click(Form form, Button b)
        {
            var field = ActiveField(form);
            if (field != null && field != b)
            {
                b.Focus();
                if (ActiveField(form) != b)
                {
                    Console.WriteLine("[dialog]   " + b.Name + " not clicked: " + field.Name + " refused to lose the focus");
                    return;
                }
            }
            var result = b.DialogResult;
            b.DialogResult = DialogResult.None;
            if (result != DialogResult.None) s_dialogResult.SetValue(form, result);
            try { b.PerformClick(); }
            finally { b.DialogResult = result; }
            if (result != DialogResult.None && !form.IsDisposed && form.DialogResult != DialogResult.None) form.DialogResult = form.DialogResult;
        }

        private static Control Find(Control parent, string name)
        {
            return All(parent).FirstOrDefault(c => c.Name == name) ?? All(parent).FirstOrDefault(c => c is ButtonBase && c.Text == name);
        }

        private static IEnumerable<int> Indexes(string value, IList<string> texts)
        {
            foreach (var part in value.Split('|'))
            {
                if (part.StartsWith("#")) yield return int.Parse(part.Substring(1));
                else
                {
                    int i = texts.IndexOf(part);
                    if (i < 0) throw new ArgumentException("no item " + part);
                    yield return i;
                }
            }
        }

        private static void Set(Control c, string value, bool check, string cell, bool state)
        {
            switch (c)
            {
                case DataGridView grid:
                    if (cell != null)
                    {
                        var rc = cell.Split(',');
                        var target = grid.Rows[int.Parse(rc[0])].Cells[int.TryParse(rc[1], out int col) ? col : grid.Columns[rc[1]].Index];
                        // An edit that validation refused is given up, as Esc does, before another cell is taken.
                        if (grid.IsCurrentCellInEditMode && grid.CurrentCell != target) grid.CancelEdit();
                        grid.CurrentCell = target;
                        grid.BeginEdit(false);
                        // Mono's EndEdit writes the editing control's text back into the cell, once validated.
                        if (grid.EditingControl != null) grid.EditingControl.Text = value;
                        else if (target is IDataGridViewEditingCell edited) { edited.EditingCellFormattedValue = bool.Parse(value); grid.NotifyCurrentCellDirty(true); }
                        else target.Value = target.ValueType == typeof(bool) ? (object)bool.Parse(value) : value;
                        grid.EndEdit();
                    }
                    else
                    {
                        grid.ClearSelection();
                        foreach (var i in value.Split('|').Select(int.Parse)) grid.Rows[i].Selected = true;
                    }
                    break;
                case CheckedListBox clb when check:
                    foreach (var i in Indexes(value, clb.Items.Cast<object>().Select(o => clb.GetItemText(o)).ToList())) { clb.SetItemChecked(i, state); clb.SelectedIndex = i; }
                    break;
                case ListBox lb:
                    lb.ClearSelected();
                    foreach (var i in Indexes(value, lb.Items.Cast<object>().Select(o => lb.GetItemText(o)).ToList())) lb.SetSelected(i, true);
                    break;
                case ComboBox cmb:
                    var texts = cmb.Items.Cast<object>().Select(o => cmb.GetItemText(o)).ToList();
                    if (value.StartsWith("#")) cmb.SelectedIndex = int.Parse(value.Substring(1));
                    else if (texts.Contains(value)) cmb.SelectedIndex = texts.IndexOf(value);
                    else if (cmb.DropDownStyle == ComboBoxStyle.DropDownList) throw new ArgumentException("no item " + value);
                    else cmb.Text = value;
                    break;
                case PropertyGrid pg when cell != null:
                    var item = GridItems((GridItem)typeof(PropertyGrid).GetProperty("RootGridItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pg)).FirstOrDefault(i => i.Label == cell);
                    if (item == null) throw new ArgumentException("no property " + cell);
                    // Mono's grid entry converts the text as its editor does, sets it and raises PropertyValueChanged.
                    var typed = new object[] { value, null };
                    if (!(bool)item.GetType().GetMethod("SetValue", new[] { typeof(object), typeof(string).MakeByRefType() }).Invoke(item, typed))
                        throw new ArgumentException("property " + cell + " refused " + value + " " + typed[1]);
                    break;
                case TreeView tv:
                    foreach (var path in value.Split('|'))
                    {
                        var node = Node(tv, path);
                        // Mono hands a click's action to AfterCheck through the node's check_reason.
                        if (check) typeof(TreeNode).GetField("check_reason", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(node, TreeViewAction.ByMouse);
                        if (check) node.Checked = state; else tv.SelectedNode = node;
                    }
                    break;
                case ListView lv:
                    foreach (var i in Indexes(value, lv.Items.Cast<ListViewItem>().Select(x => x.Text).ToList()))
                    {
                        if (check) lv.Items[i].Checked = state;
                        else { lv.Items[i].Selected = true; lv.Items[i].Focused = true; }
                    }
                    break;
                case TabControl tc:
                    tc.SelectedIndex = int.Parse(value.TrimStart('#'));
                    break;
                case CheckBox cb:
                    cb.Checked = bool.Parse(value);
                    break;
                case RadioButton rb:
                    rb.Checked = bool.Parse(value);
                    break;
                case NumericUpDown n:
                    n.Value = decimal.Parse(value, CultureInfo.InvariantCulture);
                    break;
                default:
                    c.Focus();
                    c.Text = value;
                    break;
            }
        }
    }
}
