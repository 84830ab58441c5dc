/*
 * Copies a picked point-based family instance to each point the user picks, one transaction per
 * placement, until a pick is cancelled. The source is checked as in the layout commands, and each
 * copy is a plain translation with no rotation or offset.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using WelviVio.Revit;
using WelviVio.Controls;
using WelviVio.SynoFen.Tools.Bll;
namespace WelviVio.SynoFen.Tools.Command
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdLayoutOnePoint : HYNoTranExternalCommand
    {
        public override Autodesk.Revit.UI.Result HYExecute()
        {
            Reference refer = Sel.PickObject(ObjectType.Element, "请在当前视图中点选一个族实例");
            Element e = Doc.GetElement(refer);
            FamilyInstance fs = e as FamilyInstance;
            if (fs == null)
            {
                HYMessageBox.Show("没有得到族实例，选择的实体无法进行布置");
                // Rejected selections return Cancelled here, not Failed.
                return Autodesk.Revit.UI.Result.Cancelled;
            }
            if (fs.GetFamilyHost() != FamilyLayoutPlace.点式构件)
            {
                HYMessageBox.Show("选择的实体不能是基于面或者基于墙布置的");
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            Transaction tran = new Transaction(Doc, "布置族");

            try
            {
            
                while (true)
                {
                    // The transaction starts before the pick, so each placement is a separate undo
                    // step. A cancelled pick leaves a started transaction for the finally block.
                    tran.Start();
                     XYZ pic = Sel.PickPoint("请在项目中选取任意一布置点");

                     LocationPoint lp = fs.Location as LocationPoint;
                     if (lp != null)
                     {
                         // The copy moves by the vector from the source location to the picked
                         // point. A source without a LocationPoint produces no copy, but the empty
                         // transaction is still committed.
                         XYZ vector = pic - lp.Point;
                         ElementTransformUtils.CopyElement(Doc, fs.Id, vector);
                     }

                     tran.Commit();
                }


            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (System.Exception)
            { }
            finally
            {
                // Rolls back the transaction left started by a cancelled or failed pick;
                // placements already committed stay.
                if (tran != null && tran.GetStatus() != TransactionStatus.Committed)
                {
                    tran.RollBack();
                }
            }


            // Reached only after an exception other than cancellation was caught, and that path
            // also reports Succeeded.
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
