/*
 * Defines Revit selection filters, each deciding from an element's class, built-in category,
 * family or type name text, MEP system type or end point geometry whether it may be picked. Every
 * AllowReference returns false, so picks made by reference are refused and only AllowElement
 * decides. Several filters cast the category id's integer to BuiltInCategory and compare it with
 * fixed values. The vertical tests treat a curve as vertical when its two end points share X and Y
 * within 0.0001. The flag in the two AutoDesign filters switches between the sanitary system and
 * the fire-protection systems.
 */
using System;
using System.Linq;

namespace WelviVio.Revit
{
    /// <summary>
    /// Accepts walls, floors, and elements whose category is ceilings or OST_CLines as decided by
    /// IsWorkPlane; anything else is rejected.
    /// </summary>
    public class WallAndFloorAndCeilAndRefPlaneSelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            if (elem is Autodesk.Revit.DB.Wall || elem is Autodesk.Revit.DB.Floor || IsWorkPlane(elem))
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }

        private bool IsWorkPlane(Autodesk.Revit.DB.Element elem)
        {
            Autodesk.Revit.DB.Category category = elem.Category;
            // Only the two listed built-in categories match; a category id that is none of them
            // compares unequal and the element is rejected.
            Autodesk.Revit.DB.BuiltInCategory bic = (Autodesk.Revit.DB.BuiltInCategory)category.Id.IntegerValue;
            if (bic == Autodesk.Revit.DB.BuiltInCategory.OST_Ceilings || bic == Autodesk.Revit.DB.BuiltInCategory.OST_CLines)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// With beDrainage true it accepts pipe accessories whose family or type name contains the
    /// fixed marker text, plumbing fixtures that have a connector manager, and pipes that
    /// HYRevitTools.isRiserPipe accepts and whose system is Sanitary. With it false the accessories
    /// are refused and such pipes must be in a dry or wet fire-protection system instead, while
    /// fixtures are accepted as before.
    /// </summary>
    public class AutoDesignRiserPipe : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// The initializer is always replaced by the argument of the only constructor.
        /// </summary>
        private bool beDrainage = true;//代表排水

        public AutoDesignRiserPipe(bool beDraining)
        {
            beDrainage = beDraining;
        }

        public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            // A family instance failing both category tests falls through to the pipe test, which
            // it cannot pass, so it is rejected.
            if (elem is Autodesk.Revit.DB.FamilyInstance)
            {
                Autodesk.Revit.DB.FamilyInstance fi = elem as Autodesk.Revit.DB.FamilyInstance;
                Autodesk.Revit.DB.BuiltInCategory bic = (Autodesk.Revit.DB.BuiltInCategory)elem.Category.Id.IntegerValue;
                if (bic == Autodesk.Revit.DB.BuiltInCategory.OST_PipeAccessory)
                {
                    // The marker is searched in both the family name and the type name; a match
                    // returns true only in drainage mode, otherwise the instance still gets the
                    // fixture test below.
                    if (fi.Symbol.Family.Name.Contains("地漏") || fi.Symbol.Name.Contains("地漏"))
                    {
                        if (beDrainage)
                        {
                            return true;
                        }
                    }
                }
                // Fixtures are accepted whatever beDrainage is, but only when MEPModel reports a
                // connector manager.
                if (bic == Autodesk.Revit.DB.BuiltInCategory.OST_PlumbingFixtures && fi.MEPModel.ConnectorManager != null)
                {
                    return true;
                }
            }
            if (elem is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                Autodesk.Revit.DB.Plumbing.Pipe pipe = elem as Autodesk.Revit.DB.Plumbing.Pipe;
                if (HYRevitTools.isRiserPipe(pipe))
                {
                    HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> hypipe = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipe);
                    // The system type comes from the pipe's start connector through the HYPiping
                    // wrapper. Example: with beDrainage false a pipe whose start connector is
                    // FireProtectWet is accepted, while a Sanitary one is rejected.
                    Autodesk.Revit.DB.Plumbing.PipeSystemType st = hypipe.StartConnector.Connector.PipeSystemType;
                    if (beDrainage && st == Autodesk.Revit.DB.Plumbing.PipeSystemType.Sanitary)
                    {
                        return true;
                    }
                    if (!beDrainage)
                    {
                        if (st == Autodesk.Revit.DB.Plumbing.PipeSystemType.FireProtectDry || st == Autodesk.Revit.DB.Plumbing.PipeSystemType.FireProtectWet)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Same rules as AutoDesignRiserPipe, except that a pipe must be one HYRevitTools.isRiserPipe
    /// rejects, so it picks non-riser pipes of the chosen system.
    /// </summary>
    public class AutoDesignCommonPipe : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        private bool beDrainage = true;//代表排水

        public AutoDesignCommonPipe(bool beDraining)
        {
            beDrainage = beDraining;
        }

        public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            if (elem is Autodesk.Revit.DB.FamilyInstance)
            {
                Autodesk.Revit.DB.FamilyInstance fi = elem as Autodesk.Revit.DB.FamilyInstance;
                Autodesk.Revit.DB.BuiltInCategory bic = (Autodesk.Revit.DB.BuiltInCategory)elem.Category.Id.IntegerValue;
                if (bic == Autodesk.Revit.DB.BuiltInCategory.OST_PipeAccessory)
                {
                    if (fi.Symbol.Family.Name.Contains("地漏") || fi.Symbol.Name.Contains("地漏"))
                    {
                        if (beDrainage)
                        {
                            return true;
                        }
                    }
                }
                if (bic == Autodesk.Revit.DB.BuiltInCategory.OST_PlumbingFixtures && fi.MEPModel.ConnectorManager != null)
                {
                    return true;
                }
            }
            if (elem is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                Autodesk.Revit.DB.Plumbing.Pipe pipe = elem as Autodesk.Revit.DB.Plumbing.Pipe;
                if (!HYRevitTools.isRiserPipe(pipe))
                {
                    HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> hypipe = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipe);
                    Autodesk.Revit.DB.Plumbing.PipeSystemType st = hypipe.StartConnector.Connector.PipeSystemType;
                    if (beDrainage && st == Autodesk.Revit.DB.Plumbing.PipeSystemType.Sanitary)
                    {
                        return true;
                    }
                    if (!beDrainage)
                    {
                        if (st == Autodesk.Revit.DB.Plumbing.PipeSystemType.FireProtectDry || st == Autodesk.Revit.DB.Plumbing.PipeSystemType.FireProtectWet)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Accepts every element except the one given to the constructor, compared by Id; with a null
    /// element nothing can be picked.
    /// </summary>
    public class LayerBrushFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        Autodesk.Revit.DB.Element specElem = null;
        public LayerBrushFilter(Autodesk.Revit.DB.Element element)
        {
            this.specElem = element;
        }
        public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            if (this.specElem == null)
            {
                return false;
            }
            if (elem.Id == this.specElem.Id)
            {
                return false;
            }
            return true;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Accepts any pipe, with no check of system or direction.
    /// </summary>
    public class PipeFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
      
        public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            return elem is Autodesk.Revit.DB.Plumbing.Pipe;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }

    public class RiserPipeFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            if (elem is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                Autodesk.Revit.DB.Plumbing.Pipe pipe = elem as Autodesk.Revit.DB.Plumbing.Pipe;
                // Decides verticality from the pipe's own end points, not
                // HYRevitTools.isRiserPipe. Example: ends (1,2,0) and (1,2,10) give difX and difY
                // 0 and pass; ends (1,2,0) and (1.001,2,10) give an absolute difX of 0.001, above
                // 0.0001, so the pipe is rejected.
                double difX = (pipe.Location as Autodesk.Revit.DB.LocationCurve).Curve.GetHYEndPoint(0).X - (pipe.Location as Autodesk.Revit.DB.LocationCurve).Curve.GetHYEndPoint(1).X;
                double difY = (pipe.Location as Autodesk.Revit.DB.LocationCurve).Curve.GetHYEndPoint(0).Y - (pipe.Location as Autodesk.Revit.DB.LocationCurve).Curve.GetHYEndPoint(1).Y;
                if (Math.Abs(difX) < 0.0001 && Math.Abs(difY) < 0.0001)
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Accepts any pipe that HYRevitTools.isRiserPipe does not report as a riser; other elements
    /// are rejected.
    /// </summary>
    public class HoriPipeFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
         public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            if (elem is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                Autodesk.Revit.DB.Plumbing.Pipe pipe = elem as Autodesk.Revit.DB.Plumbing.Pipe;
                if (!HYRevitTools.isRiserPipe(pipe))
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Applies the same 0.0001 end point test as RiserPipeFilter to ducts, accepting only ducts
    /// whose ends share X and Y.
    /// </summary>
    public class RiserDuctFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            if (elem is Autodesk.Revit.DB.Mechanical.Duct)
            {
                Autodesk.Revit.DB.Mechanical.Duct duct = elem as Autodesk.Revit.DB.Mechanical.Duct;
                Autodesk.Revit.DB.LocationCurve lc = duct.Location as Autodesk.Revit.DB.LocationCurve;
                double difX = lc.Curve.GetHYEndPoint(0).X - lc.Curve.GetHYEndPoint(1).X;
                double difY = lc.Curve.GetHYEndPoint(0).Y - lc.Curve.GetHYEndPoint(1).Y;
                if (Math.Abs(difX) < 0.0001 && Math.Abs(difY) < 0.0001)
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// 非垂直风管
    /// </summary>
    public class NRDuctFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// Inverse of RiserDuctFilter among ducts: a duct passing the vertical test is refused, and
        /// every other duct is accepted, including sloped ones whose ends differ in X or Y by more
        /// than 0.0001.
        /// </summary>
        public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            if (elem is Autodesk.Revit.DB.Mechanical.Duct)
            {
                Autodesk.Revit.DB.Mechanical.Duct duct = elem as Autodesk.Revit.DB.Mechanical.Duct;
                Autodesk.Revit.DB.LocationCurve lc = duct.Location as Autodesk.Revit.DB.LocationCurve;
                double difX = lc.Curve.GetHYEndPoint(0).X - lc.Curve.GetHYEndPoint(1).X;
                double difY = lc.Curve.GetHYEndPoint(0).Y - lc.Curve.GetHYEndPoint(1).Y;
                if (Math.Abs(difX) < 0.0001 && Math.Abs(difY) < 0.0001)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Accepts family instances whose built-in category is OST_DuctTerminal.
    /// </summary>
    public class DuctTerminalFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            if (elem is Autodesk.Revit.DB.FamilyInstance)
            {
                Autodesk.Revit.DB.BuiltInCategory bic = (Autodesk.Revit.DB.BuiltInCategory)elem.Category.Id.IntegerValue;

                if (bic == Autodesk.Revit.DB.BuiltInCategory.OST_DuctTerminal)
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }

    public class DuctAndTerminalFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// Accepts any duct with no direction check, plus duct terminal instances as in
        /// DuctTerminalFilter.
        /// </summary>
        public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            if (elem is Autodesk.Revit.DB.Mechanical.Duct)
            {
                return true;
            }
            if (elem is Autodesk.Revit.DB.FamilyInstance)
            {
                Autodesk.Revit.DB.BuiltInCategory bic = (Autodesk.Revit.DB.BuiltInCategory)elem.Category.Id.IntegerValue;

                if (bic == Autodesk.Revit.DB.BuiltInCategory.OST_DuctTerminal)
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Accepts any pipe, plumbing fixtures that have a connector manager, and pipe accessories
    /// whose family name contains either of two fixed marker texts; unlike the AutoDesign filters,
    /// the type name is not searched.
    /// </summary>
    public class PipeAndFixturesFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            if (elem is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                return true;
            }
            if (elem is Autodesk.Revit.DB.FamilyInstance)
            {
                Autodesk.Revit.DB.FamilyInstance fi = elem as Autodesk.Revit.DB.FamilyInstance;
                Autodesk.Revit.DB.BuiltInCategory bic = (Autodesk.Revit.DB.BuiltInCategory)elem.Category.Id.IntegerValue;

                if (bic == Autodesk.Revit.DB.BuiltInCategory.OST_PlumbingFixtures && fi.MEPModel.ConnectorManager != null)
                {
                    return true;
                }
                if (bic == Autodesk.Revit.DB.BuiltInCategory.OST_PipeAccessory)
                {
                    if (fi.Symbol.Family.Name.Contains("地漏") || fi.Symbol.Family.Name.Contains("清扫口"))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// Uses the fixture and accessory rules of PipeAndFixturesFilter but accepts no pipes and skips
    /// the connector manager check, so every plumbing fixture instance passes.
    /// </summary>
    public class FixturesFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        public bool AllowElement(Autodesk.Revit.DB.Element elem)
        {
            if (elem is Autodesk.Revit.DB.FamilyInstance)
            {
                Autodesk.Revit.DB.FamilyInstance fi = elem as Autodesk.Revit.DB.FamilyInstance;
                Autodesk.Revit.DB.BuiltInCategory bic = (Autodesk.Revit.DB.BuiltInCategory)elem.Category.Id.IntegerValue;

                if (bic == Autodesk.Revit.DB.BuiltInCategory.OST_PlumbingFixtures)
                {
                    return true;
                }
                if (bic == Autodesk.Revit.DB.BuiltInCategory.OST_PipeAccessory)
                {
                    if (fi.Symbol.Family.Name.Contains("地漏") || fi.Symbol.Family.Name.Contains("清扫口"))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
        {
            return false;
        }
    }
}
