/*
 * Creates a partial 3D view through CreatePartial3dView inside one transaction and, after
 * committing it, makes the resulting View3D active. Only floor plans and 3D views pass the
 * SetUsableView check. Any exception is copied into msg, an open transaction is rolled back, and
 * Failed is returned.
 */
using System;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;

namespace BraleZa
{
    [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class Partial3dView : IExternalCommand
    {
        public Result Execute(
          ExternalCommandData cmdData,
          ref string msg,
          ElementSet elems)
        {
            Transaction tr = null;
            try
            {
                if (null == cmdData)
                {
                    throw new ArgumentNullException("commandData");
                }
                CmdViewType usableTypes = CmdViewType.FloorPlan | CmdViewType.ThreeD;
                if (SwitchView.SetUsableView(usableTypes, cmdData) != Result.Succeeded)
                {
                    return Result.Failed;
                }

                Document doc = cmdData.Application.ActiveUIDocument.Document;
                tr = new Transaction(doc);
                tr.Start("shows ectionBox in the 3dView");

                CreatePartial3dView cpv = new CreatePartial3dView(cmdData);
                View3D view3d = null;
                // Create fills view3d through ref. If it stays null, the active view is left as it
                // was.
                cpv.Create(ref view3d);
                tr.Commit();

                if (view3d != null)
                {
                    // Switched only after Commit, because Revit does not allow changing the active
                    // view while a transaction is open.
                    cmdData.Application.ActiveUIDocument.ActiveView = view3d;
                }

                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // HasStarted and HasEnded are checked so that an exception thrown after Commit
                // does not attempt a rollback.
                if (tr != null && tr.HasStarted() && !tr.HasEnded())
                {
                    tr.RollBack();
                }
                return Result.Failed;
            }

        }
    }
}
