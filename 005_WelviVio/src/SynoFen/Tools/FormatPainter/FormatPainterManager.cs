/*
 * Runs a format-painter loop over Revit picks. Do picks a source element, keeps its writable value
 * parameters in order, and lists them in a modeless FormatPainterForm. It then keeps picking
 * targets and, in one transaction per target, copies each checked parameter through CopyValue.
 * checkedList[i] is paired with parameters[i].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.EZu.Tools;
using WelviVio.Revit;

namespace WelviVio.SynoFen.Tools.FormatPainter
{
    /// <summary>
    /// 格式刷：拾取源构件，在窗口中勾选它的参数，再逐个拾取目标构件，把勾选参数的值复制过去；按 Esc 或关闭窗口结束
    /// </summary>
    public class FormatPainterManager
    {
        /// <summary>
        /// Revit 主窗口，格式刷窗口的所有者
        /// </summary>
        public static Assist.WindowHandle _hWndRevit = null;

        private UIDocument m_UIDoc;

        public FormatPainterManager(ExternalCommandData cmdData)
        {
            m_UIDoc = cmdData.Application.ActiveUIDocument;
        }

        public Result Do(ref string message)
        {
            Document doc = m_UIDoc.Document;
            Selection sel = m_UIDoc.Selection;
            Element source;
            try
            {
                // Esc during the first pick ends the command as Cancelled before any window is
                // shown.
                source = doc.GetElement(sel.PickObject(ObjectType.Element, "请选择源构件"));
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }

            // 可写的数值和文字参数；类型、标高等元素引用不复制
            List<Parameter> parameters = source.GetOrderedParameters()
                .Where(p => !p.IsReadOnly && p.StorageType != StorageType.None && p.StorageType != StorageType.ElementId).ToList();
            if (parameters.Count == 0)
            {
                message = "源构件没有可复制的参数！";
                return Result.Failed;
            }
            FormatPainterForm form = new FormatPainterForm(parameters.Select(p => new KeyValuePair<string, string>(p.Definition.Name, ValueString(p))).ToList());
            // _hWndRevit must be assigned before Do runs, because its Handle is read here. A zero
            // handle shows the form without an owner.
            form.Show(_hWndRevit.Handle == IntPtr.Zero ? null : _hWndRevit);
            try
            {
                while (!form.IsDisposed)
                {
                    Element target = doc.GetElement(sel.PickObject(ObjectType.Element, "请选择目标构件"));
                    // The checkboxes are read again after every pick, so ticks changed between
                    // picks apply to the next target.
                    List<bool> checkedList = form.CheckedStateList();
                    Transaction tran = new Transaction(doc, "格式刷");
                    // Each target gets its own committed transaction, so each paste is a separate
                    // undo step.
                    tran.Start();
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        if (checkedList[i])
                            CopyValue(parameters[i], target);
                    }
                    tran.Commit();
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
            // Esc during a target pick throws out of the loop. The form is then closed unless it
            // is already disposed, and the command still reports Succeeded.
            if (!form.IsDisposed)
                form.Close();
            return Result.Succeeded;
        }

        private static string ValueString(Parameter p)
        {
            // Strings show their raw text and other types their display text with units. A null
            // becomes an empty string, so the form never receives null.
            string value = p.StorageType == StorageType.String ? p.AsString() : p.AsValueString();
            return value ?? "";
        }

        /// <summary>
        /// 目标构件有同名、同存储类型的可写参数时才复制
        /// </summary>
        private static void CopyValue(Parameter source, Element target)
        {
            Parameter param = target.GetParameter(source.Definition.Name);
            if (param == null || param.IsReadOnly || param.StorageType != source.StorageType)
                return;
            // Values are copied in their stored form, such as AsDouble in internal units, not as
            // the display text shown in the form.
            switch (source.StorageType)
            {
                case StorageType.Double:
                    param.Set(source.AsDouble());
                    break;
                case StorageType.Integer:
                    param.Set(source.AsInteger());
                    break;
                case StorageType.String:
                    param.Set(source.AsString() ?? "");
                    break;
            }
        }
    }
}
