// Stand-in for Revit's API MEP side of family instances (Autodesk.Revit.DB.FamilyInstance.MEPModel,
// MEPModel). An instance's connectors come from connector definitions in its own data or else
// in its type's data, in the instance's coordinates (location point and rotation about Z):
// "MepConnOrigins" and "MepConnDirs" (points), "MepConnSpecs" ("Domain,ConnectorType,Shape,
// Classification,Flow") and "MepConnSizes" (radius, width, height per connector).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class MEPModel : APIObject
    {
        internal MEPModel(FamilyInstance owner) { m_owner = owner; }
        internal readonly FamilyInstance m_owner;
        public ConnectorManager ConnectorManager { get { return m_owner.MepManager(); } }
    }

    public partial class FamilyInstance
    {
        /// <summary>
        /// This property returns a plain MEPModel, or null when the instance has no connectors. In
        /// Revit the property can give a more specific MEPModel subclass for the kind of instance,
        /// such as MechanicalFitting. This stub never gives one, so a cast such as "as
        /// MechanicalFitting" always yields null here.
        /// </summary>
        public MEPModel MEPModel { get { return MepConnectors().Count == 0 ? null : new MEPModel(this); } }

        private Element MepDefinitionSource()
        {
            if (Data.ContainsKey("MepConnSpecs") || m_document == null) return this;
            var type = m_document.GetElement(m_typeId);
            return type != null && type.Data.ContainsKey("MepConnSpecs") ? type : this;
        }

        private Transform MepTransform()
        {
            var lp = m_location as LocationPoint;
            if (lp == null) return Transform.Identity;
            var t = Transform.CreateRotation(XYZ.BasisZ, lp.Rotation);
            t.Origin = lp.Point;
            return t;
        }

        internal override List<ConnectorInfo> MepConnectors()
        {
            var src = MepDefinitionSource();
            var specs = src.GetData("MepConnSpecs", new List<string>());
            var origins = src.GetData("MepConnOrigins", new List<XYZ>());
            var dirs = src.GetData("MepConnDirs", new List<XYZ>());
            var sizes = src.GetData("MepConnSizes", new List<double>());
            var t = MepTransform();
            var list = new List<ConnectorInfo>();
            for (int i = 0; i < specs.Count; i++)
            {
                var s = specs[i].Split(',');
                list.Add(new ConnectorInfo
                {
                    Origin = t.OfPoint(origins[i]), Direction = t.OfVector(dirs[i]).Normalize(),
                    Domain = (Domain)Enum.Parse(typeof(Domain), s[0]), Type = (ConnectorType)Enum.Parse(typeof(ConnectorType), s[1]),
                    Shape = (ConnectorProfileType)Enum.Parse(typeof(ConnectorProfileType), s[2]),
                    Classification = (MEPSystemClassification)Enum.Parse(typeof(MEPSystemClassification), s[3]),
                    Flow = (FlowDirectionType)Enum.Parse(typeof(FlowDirectionType), s[4]),
                    Radius = sizes[3 * i], Width = sizes[3 * i + 1], Height = sizes[3 * i + 2]
                });
            }
            return list;
        }

        /// <summary>Gives the instance its own connector definitions (world points, turned into its coordinates).</summary>
        internal void MepSetDefinitions(List<ConnectorInfo> list)
        {
            var inv = MepTransform().Inverse;
            SetData("MepConnSpecs", list.Select(c => string.Join(",", c.Domain, c.Type, c.Shape, c.Classification, c.Flow)).ToList());
            SetData("MepConnOrigins", list.Select(c => inv.OfPoint(c.Origin)).ToList());
            SetData("MepConnDirs", list.Select(c => inv.OfVector(c.Direction)).ToList());
            SetData("MepConnSizes", list.SelectMany(c => new[] { c.Radius, c.Width, c.Height }).ToList());
        }

        /// <summary>A fitting of the type at the point, whose connectors are the given ones.</summary>
        internal static FamilyInstance MepNewFitting(Document doc, ElementId symbolId, XYZ point, ElementId levelId, List<ConnectorInfo> connectors)
        {
            var symbol = doc.GetElement(symbolId) as FamilySymbol;
            if (symbol == null) throw new Exceptions.InvalidOperationException("No fitting type is set for this connection.");
            var fi = doc.AddElement(new FamilyInstance());
            fi.m_name = symbol.Name;
            fi.m_typeId = symbol.Id;
            fi.m_category = symbol.m_category;
            fi.m_levelId = levelId;
            fi.m_location = new LocationPoint(fi, point, 0);
            fi.MepSetDefinitions(connectors);
            return fi;
        }
    }
}
