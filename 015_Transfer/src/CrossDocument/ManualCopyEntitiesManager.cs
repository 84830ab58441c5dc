/*
 * Copies hosted family instances and wires from a source document into the active document,
 * mapping each one through a single transform. The constructor works out from the transform
 * whether the mapping is mirrored. It passes that flag, the transform and a 500 mm tolerance to
 * one ParasiticEntitiesCopier and one WireCopier. Copy then runs them over wall-hosted,
 * ceiling-hosted and surface-hosted instances in that order, and finishes with the wires.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using Transfer.CommonUnit;
using Transfer.Utils;

namespace Transfer.CrossDocument
{
    public class ManualCopyEntitiesManager
    {
        ExternalCommandData m_Revit = null;
        Document m_SourceDocument = null;
        Document m_CurrentDocument = null;
        Transform m_Transform = null;
        bool m_IsMirrored = false;


        /// <summary>
        /// Shared by both copiers. ParasiticEntitiesCopier uses it as the largest distance it
        /// accepts when matching a host curve, point or face.
        /// </summary>
        double m_Tolerance = Common.MmToFeet(500);


        ParasiticEntitiesCopier m_ParasiticEntCopier = null;
        WireCopier m_WireCopier = null;

        public ManualCopyEntitiesManager(ExternalCommandData cmdData, Document sourceDoc, Transform transform)
        {
            m_Revit = cmdData;
            m_CurrentDocument = m_Revit.Application.ActiveUIDocument.Document;
            m_SourceDocument = sourceDoc;
            m_Transform = transform;

            //判断坐标是不是发生了镜像
            XYZ newX_axis = Locator.GetNewDirection(XYZ.BasisX, m_Transform);
            // The transformed X and Y axes are compared by angle. If the measured angle between
            // them is π/2, the axes keep their handedness and the mapping counts as not mirrored.
            // Any other value sets m_IsMirrored. Both copiers then use the flag when they map
            // directions and curves.
            XYZ newY_axis = Locator.GetNewDirection(XYZ.BasisY, m_Transform);
            double angle = Geometry.getAngle(XYZ.Zero, newX_axis);
            double angle2 = Geometry.getAngle(XYZ.Zero, newY_axis);
            double oper = Geometry.BetweenTheAngles(angle, angle2, true);
            if (Geometry.IsEqual(oper, Math.PI /2))
            {
                m_IsMirrored = false;
            }
            else
                m_IsMirrored = true;

            // Both copiers are built once and reused for every element, so geometry options and
            // view height are read a single time.
            m_ParasiticEntCopier = new ParasiticEntitiesCopier(m_Revit, m_SourceDocument,m_Transform,m_IsMirrored, m_Tolerance);
            m_WireCopier = new WireCopier(m_Revit,m_SourceDocument, m_Transform,m_IsMirrored, m_Tolerance);
        }
        

        /// <summary>
        /// 复制依附构件
        /// </summary>
        public void Copy(List<FamilyInstance> baseOnWallParasiticEntitiesList, List<FamilyInstance> baseOnCeilingParasticElements, List<FamilyInstance> baseOnSurfaceParasiticEntitiesList, List<Element> wiresList)
        {
            // Hosted instances are copied before wires, and each list is processed in full before
            // the next one starts.
            CopyParasiticEntities(baseOnWallParasiticEntitiesList, ParasiticEntitiesCopier.BaseOnType.BASEON_WALL);
            CopyParasiticEntities(baseOnCeilingParasticElements, ParasiticEntitiesCopier.BaseOnType.BASEON_CEILING);
            CopyParasiticEntities(baseOnSurfaceParasiticEntitiesList, ParasiticEntitiesCopier.BaseOnType.BASEON_SURFACE);
            CopyWires(wiresList);

        }


        private void CopyParasiticEntities(List<FamilyInstance> parasiticEntitiesList, ParasiticEntitiesCopier.BaseOnType baseOnType)
        {
            foreach (FamilyInstance parEnt in parasiticEntitiesList)
            {
                // Each element is copied inside its own try, so a failure on one instance is
                // caught and the loop continues with the rest.
                try
                {
                    m_ParasiticEntCopier.CopyParasiticEntity(parEnt,baseOnType);
                }
                catch (Exception ex)
                {
                    string info = ex.Message;
                }
            }
        }

        private void CopyWires(List<Element>wiresList)
        {
            foreach (var wire in wiresList)
            {
                // Wires are handled the same way: one failing wire does not stop the others.
                try
                {
                    m_WireCopier.CopyWire(wire);
                }
                catch (Exception ex)
                {
                    string info = ex.Message;
                }
            }
        }
    }
}
