/*
 * Extracts geometry from Revit elements: their faces, their horizontal straight edges, and the
 * points where edges of two elements cross. Each public method asks the element for its geometry
 * and flattens it with RevitVersionFuncs.GetGeometryObjectArray. It takes Solid objects directly
 * and opens GeometryInstance objects to reach the solids inside. Face collection recurses through
 * nested instances via GetFaces, while edge and intersection collection look only one instance
 * level down. GetLineEdgesInSolid is the shared filter that decides which edges count as
 * horizontal lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Architecture;
using WelviVio;
using WelviVio.Revit;

namespace Assist
{
    public class ElementAssistFunc
    {
        public static FaceArray GetElementFaces(UIApplication uiApp, Document doc, Element e)
        {
            FaceArray fa1 = new FaceArray();

            Autodesk.Revit.Creation.Application appCreation = uiApp.Application.Create;
            ReferenceArray referenceArray = new ReferenceArray();
            Options opt = appCreation.NewGeometryOptions();
            // References are computed and geometry is taken for the active view, so the result
            // follows that view's settings at call time.
            opt.ComputeReferences = true;
            opt.View = doc.ActiveView;
            GeometryElement geoElem = e.get_Geometry(opt);

            List<GeometryObject> arGeometryObject = RevitVersionFuncs.GetGeometryObjectArray(geoElem);

            for (int k = 0;k < arGeometryObject.Count;k++)
            {
                GeometryObject g1 = arGeometryObject[k];

                if (g1 is GeometryInstance)
                {
                    // Faces inside an instance go into the same array through GetFaces, which also
                    // descends into any instances nested further in.
                    GetFaces(g1, ref fa1);
                }
                else if (g1 is Solid)
                {
                    Solid so = (Solid)g1 as Solid;
                    foreach (Face faceAfterCut in so.Faces)
                    {
                       
                        fa1.Append(faceAfterCut);
                    }
                }
                
            }

            return fa1;
        }

        /// <summary>
        /// Appends every face of every solid in the instance's geometry to arFaces, recursing into
        /// nested instances, and always returns true; geoObject is expected to be a
        /// GeometryInstance.
        /// </summary>
        public static bool GetFaces(object geoObject, ref FaceArray arFaces)
        {
            GeometryInstance geomInstance = geoObject as GeometryInstance;
            // Process each instance
            List<GeometryObject> arObjInstance = RevitVersionFuncs.GetGeometryObjectArray(geomInstance.GetInstanceGeometry());

            foreach (object geomObjTemp in arObjInstance)
            {
                if (geomObjTemp is GeometryInstance)
                {
                    // A nested instance is walked in place, and objects listed after it in this
                    // level are still visited.
                    GetFaces(geomObjTemp, ref arFaces);
                }
                else if (geomObjTemp is Solid)
                {
                    Solid s = geomObjTemp as Solid;
                    foreach (Face face in s.Faces)
                    {
                        arFaces.Append(face);
                    }
                }
            }
            return true;
        }

        public static List<Line> GetElementEdges(UIApplication uiApp, Document doc, Element e)
        {
            List<Line> arRet = new List<Line>();

            Autodesk.Revit.Creation.Application appCreation = uiApp.Application.Create;
            ReferenceArray referenceArray = new ReferenceArray();
            Options opt = appCreation.NewGeometryOptions();
            // Same options as GetElementFaces, so edges also come from the active view's
            // representation.
            opt.ComputeReferences = true;
            opt.View = doc.ActiveView;
            GeometryElement geoElem = e.get_Geometry(opt);

            List<GeometryObject> arGeometryObject = RevitVersionFuncs.GetGeometryObjectArray(geoElem);

            for (int k = 0; k < arGeometryObject.Count; k++)
            {
                GeometryObject g1 = arGeometryObject[k];

                if (g1 is GeometryInstance)
                {
                    GeometryInstance geomInstance = g1 as GeometryInstance;
                    List<GeometryObject> arObjInstance = RevitVersionFuncs.GetGeometryObjectArray(geomInstance.GetInstanceGeometry());
                    foreach (object obj in arObjInstance)
                    {
                        // Objects in the instance that are not solids become null here and are
                        // dropped by the null check in GetLineEdgesInSolid; instances nested
                        // deeper are not opened.
                        Solid s = obj as Solid;
                        GetLineEdgesInSolid(s, ref arRet);
                    }
                }
                else if (g1 is Solid)
                {
                    Solid so = (Solid)g1 as Solid;
                    GetLineEdgesInSolid(so, ref arRet);
                }
            }

            return arRet;
        }

        /// <summary>
        /// Adds to arEdges each edge of the solid that is a straight line with both ends at the
        /// same height; a null solid adds nothing.
        /// </summary>
        private static void GetLineEdgesInSolid(Solid solid, ref List<Line> arEdges)
        {
            if (null != solid)
            {
                EdgeArray  edgeArray = solid.Edges;
                for (int i = 0; i < edgeArray.Size; i++)
                {
                    var e = edgeArray[i];
                    // 首先是线
                    var points = e.Tessellate();
                    // Two tessellation points is the first test for a straight edge; the cast to
                    // Line confirms it.
                    if (points.Count == 2)
                    {
                        var ln = e.AsCurve() as Line;
                        // 其次是高度相等
                        if (null != ln)
                        {
                            // object.Equals compares the two Z values exactly with no tolerance,
                            // so an edge off level by any rounding amount is left out.
                            if (object.Equals(ln.GetHYEndPoint(0).Z, ln.GetHYEndPoint(1).Z))
                            {
                                arEdges.Add(ln);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the points where edges of thisElem's solids meet edges of otherElem's solids,
        /// taking solids from the top level and from one instance level down of each element.
        /// </summary>
        public static IList<XYZ> Intersect(Element thisElem, Element otherElem)
        {
            IList<XYZ> xyzs = new List<XYZ>();
            // Default options are used here, so unlike the methods above the result does not
            // depend on the active view.
            GeometryElement thisGeoEle = thisElem.get_Geometry(new Options());
 
            List<Solid> slds1 = new List<Solid>();
            List<GeometryObject> goAry1 = RevitVersionFuncs.GetGeometryObjectArray(thisGeoEle);
            foreach (GeometryObject geomObj in goAry1)
            {
                if (geomObj is Solid)
                {
                    Solid sld = geomObj as Solid;
                    slds1.Add(sld);
                }
                else if (geomObj is GeometryInstance)
                {
                    GeometryInstance instance = geomObj as GeometryInstance;
                    GeometryElement geoElement = instance.GetInstanceGeometry();
                    List<GeometryObject> instGeoObjs = RevitVersionFuncs.GetGeometryObjectArray(geoElement);
                    foreach (GeometryObject instancegeoObj in instGeoObjs)
                    {
                        if (instancegeoObj is Solid)
                        {
                            Solid sld = instancegeoObj as Solid;
                            slds1.Add(sld);
                        }
                    }
                }

            }



            GeometryElement otherGeoEle = otherElem.get_Geometry(new Options());
            List<Solid> slds2 = new List<Solid>();
            List<GeometryObject> goAry2 = RevitVersionFuncs.GetGeometryObjectArray(otherGeoEle);
            foreach (GeometryObject geomObj in goAry2)
            {
                if (geomObj is Solid)
                {
                    Solid sld = geomObj as Solid;
                    slds2.Add(sld);
                }
                else if (geomObj is GeometryInstance)
                {
                    GeometryInstance instance = geomObj as GeometryInstance;
                    GeometryElement geoElement = instance.GetInstanceGeometry();
                    List<GeometryObject> instGeoObjs = RevitVersionFuncs.GetGeometryObjectArray(geoElement);
                    foreach (GeometryObject instancegeoObj in instGeoObjs)
                    {
                        if (instancegeoObj is Solid)
                        {
                            Solid sld = instancegeoObj as Solid;
                            slds2.Add(sld);
                        }
                    }
                }
            }


            // Every edge of every solid in the first list is tested against every edge of every
            // solid in the second, so work grows with the product of the edge counts.
            foreach (Solid sld1 in slds1)
            {
                if (null == sld1) break;
                EdgeArray edges1 = sld1.Edges;
                foreach (Solid sld2 in slds2)
                {
                    if (null == sld2) continue;
                  
                    EdgeArray edges2 = sld2.Edges;
                    foreach (Edge edge1 in edges1)
                    {
                        Curve cur1 = edge1.AsCurve();
                        foreach (Edge edge2 in edges2)
                        {
                            Curve cur2 = edge2.AsCurve();

                            IntersectionResultArray resultArray = new IntersectionResultArray();
                            cur1.Intersect(cur2, out resultArray);
                            // Only pairs that yield a result array contribute, and only its first
                            // point is kept; points are not deduplicated, so a corner reached by
                            // several edge pairs appears several times.
                            if (null != resultArray)
                            {
                                IntersectionResult result = resultArray[0];
                                XYZ xyz2 = result.XYZPoint;
                                xyzs.Add(xyz2);
                            }
                        }
                    }
                }
            }
 
            return xyzs;
        }


    }
}
