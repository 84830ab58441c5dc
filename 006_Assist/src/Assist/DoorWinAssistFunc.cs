/*
 * Computes where a wall-hosted door or window sits: its insertion point, its type width in
 * millimetres, and the two edge points half that width either side of the insertion point.
 * GetBoundPt takes the half width from GetDoorWinWidth and asks WallAssistFunc whether the host is
 * straight or an arc. On a straight wall it moves along the wall line, and on an arc it rotates
 * about the arc centre.
 */
using System;

using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Architecture;

using WelviVio.Revit;


namespace Assist
{
    public class DoorWinAssistFunc
    {
        // 获取门窗插入点
        public static XYZ GetInsertPt(FamilyInstance instance)
        {
            LocationPoint locPt = instance.Location as LocationPoint;
            XYZ pt = locPt.Point;
            return pt;
        }
        // 获取族的宽度
        public static double GetDoorWinWidth(FamilyInstance instance)
        {
            double dWidth = 0;
            FamilySymbol symbol = instance.Symbol;
            // The width comes from the family type, not the instance, so every instance of one
            // type reports the same value; feet are converted to millimetres.
            dWidth = AssistFunc.feetToMM(symbol.get_Parameter(BuiltInParameter.FAMILY_WIDTH_PARAM).AsDouble());
            return dWidth;
        }

        // 获取门窗边界点
        public static XYZ GetBoundPt(FamilyInstance instance, Wall host,int index)
        {
            LocationPoint locPt = instance.Location as LocationPoint;
            XYZ pt = locPt.Point;

            XYZ boundaryPt = null;
            if (WallAssistFunc.GetWallCurveType(host) == WallCurveType.eLineWall)
            {
                // 将线墙的标高高度均置平
                XYZ wallStart = WallAssistFunc.GetStartPt(host);
                XYZ newPt = new XYZ(pt.X, pt.Y, wallStart.Z);

                // Direction runs from the wall start toward the insertion point, so index 0 steps
                // further from the start and index 1 back toward it; a 900 mm width gives 450 mm
                // steps, converted back to feet. Any other index leaves the result null.
                XYZ dir = (newPt - wallStart).Normalize();

                if (0 == index)
                    boundaryPt = newPt + dir * AssistFunc.mmToFeet(GetDoorWinWidth(instance) / 2);
                else if (1 == index)
                    boundaryPt = newPt - dir * AssistFunc.mmToFeet(GetDoorWinWidth(instance) / 2);
            }
            else if (WallAssistFunc.GetWallCurveType(host) == WallCurveType.eArcWall)
            {
                LocationCurve locCurve = host.Location as LocationCurve;
                Arc arc = locCurve.Curve as Arc;    
                // Half the width as arc length divided by the radius gives the angle, e.g. 1.5 ft
                // over a 10 ft radius is 0.15 rad; index 0 rotates one way and every other index
                // the opposite way.
                double dRadian = AssistFunc.mmToFeet(GetDoorWinWidth(instance) / 2) / arc.Radius;
                dRadian = (0 == index) ? dRadian : -dRadian;
                Transform transform = RevitVersionFuncs.CreateRotationAtPoint(arc.Normal,dRadian, arc.Center);

                XYZ wallStart = new XYZ(pt.X,pt.Y, WallAssistFunc.GetStartPt(host).Z);

                boundaryPt = transform.OfPoint(wallStart);
            }

            // Walls that are neither straight nor arcs yield null.
            return boundaryPt;
        }
    }
}
