// Stand-in for Revit's file format: the stand-in's own plain XML. A project (.rvt) or family
// (.rfa) file holds every element (class, id, name, category, type, level, owner view,
// location point or curve, parameters, class data); a family file also holds its
// FamilyManager parameters and types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    internal static class DocumentFile
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Save(Document doc, string path)
        {
            var root = ToXml(doc);
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            root.Save(path);
        }

        public static XElement ToXml(Document doc)
        {
            var root = new XElement("RevitDocument",
                new XAttribute("kind", doc.IsFamilyDocument ? "Family" : "Project"),
                new XAttribute("guid", doc.DocumentGuid),
                new XAttribute("nextId", doc.m_nextId),
                new XAttribute("activeView", doc.ActiveViewId.IntegerValue));
            if (doc.IsFamilyDocument && doc.m_familyManager != null) root.Add(doc.m_familyManager.ToXml());
            foreach (var e in doc.m_elements.Values.OrderBy(x => x.m_id)) root.Add(WriteElement(e));
            return root;
        }

        public static Document Open(ApplicationServices.Application app, string path)
        {
            if (!File.Exists(path)) throw new Exceptions.FileNotFoundException("The file does not exist: " + path);
            XElement root;
            // A real Revit project or family file is not XML, so loading one here fails with an
            // InvalidOperationException, unlike Revit, which opens it.
            try { root = XElement.Load(path); }
            catch (Exception ex) { throw new Exceptions.InvalidOperationException("The file is not a document of this stand-in: " + ex.Message); }
            var doc = FromXml(app, root);
            doc.PathName = Path.GetFullPath(path);
            return doc;
        }

        public static Document FromXml(ApplicationServices.Application app, XElement root)
        {
            var doc = new Document(app, (string)root.Attribute("kind") == "Family");
            doc.DocumentGuid = (string)root.Attribute("guid") ?? Guid.NewGuid().ToString();
            doc.m_loading = true;
            try
            {
                foreach (var x in root.Elements("Element"))
                {
                    var e = ReadElement(x, doc, true);
                    doc.m_elements[e.m_id] = e;
                }
                doc.m_nextId = Math.Max((int?)root.Attribute("nextId") ?? 1, doc.m_elements.Keys.DefaultIfEmpty(0).Max() + 1);
                doc.ActiveViewId = new ElementId((int?)root.Attribute("activeView") ?? -1);
                foreach (var e in doc.m_elements.Values) foreach (var v in e.Data.Values.OfType<Dictionary<string, string>>()) DB.ExtensibleStorage.Schema.Register(v);
                var fm = root.Element("FamilyManager");
                if (doc.IsFamilyDocument) doc.LoadFamilyManager(fm);
            }
            finally { doc.m_loading = false; }
            return doc;
        }

        public static XElement WriteElement(Element e)
        {
            var x = new XElement("Element",
                new XAttribute("class", e.GetType().FullName),
                new XAttribute("id", e.m_id),
                new XAttribute("name", e.m_name ?? ""));
            if (e.m_category != BuiltInCategory.INVALID) x.Add(new XAttribute("category", e.m_category.ToString()));
            if (e.m_typeId.IntegerValue != -1) x.Add(new XAttribute("type", e.m_typeId.IntegerValue));
            if (e.m_levelId.IntegerValue != -1) x.Add(new XAttribute("level", e.m_levelId.IntegerValue));
            if (e.m_ownerViewId.IntegerValue != -1) x.Add(new XAttribute("ownerView", e.m_ownerViewId.IntegerValue));
            if (e.m_location is LocationPoint lp)
                x.Add(new XElement("LocationPoint", WriteXYZ("point", lp.Point), new XAttribute("rotation", lp.Rotation.ToString("R", Inv))));
            else if (e.m_location is LocationCurve lc)
                x.Add(new XElement("LocationCurve", WriteCurve(lc.Curve)));
            foreach (var p in e.m_parameters) x.Add(WriteParameter(p));
            foreach (var pair in e.Data) x.Add(WriteValue("Data", pair.Value, new XAttribute("key", pair.Key)));
            return x;
        }

        /// <summary>Makes an element of the saved class from its XML; keepId keeps the saved id.</summary>
        public static Element ReadElement(XElement x, Document doc, bool keepId)
        {
            var type = typeof(Element).Assembly.GetType((string)x.Attribute("class")) ?? typeof(Element);
            var e = (Element)Activator.CreateInstance(type, true);
            LoadInto(e, x, doc);
            if (!keepId) e.m_id = -1;
            return e;
        }

        /// <summary>Sets the element's whole state from its XML.</summary>
        public static void LoadInto(Element e, XElement x, Document doc)
        {
            e.m_document = doc;
            e.m_id = (int)x.Attribute("id");
            e.m_name = (string)x.Attribute("name");
            var cat = (string)x.Attribute("category");
            e.m_category = cat == null ? BuiltInCategory.INVALID : (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), cat);
            e.m_typeId = new ElementId((int?)x.Attribute("type") ?? -1);
            e.m_levelId = new ElementId((int?)x.Attribute("level") ?? -1);
            e.m_ownerViewId = new ElementId((int?)x.Attribute("ownerView") ?? -1);
            e.m_location = null;
            var lp = x.Element("LocationPoint");
            if (lp != null) e.m_location = new LocationPoint(e, ReadXYZ(lp, "point"), double.Parse((string)lp.Attribute("rotation"), Inv));
            var lc = x.Element("LocationCurve");
            if (lc != null) e.m_location = new LocationCurve(e, ReadCurve(lc.Element("Curve")));
            e.m_parameters.Clear();
            foreach (var px in x.Elements("Parameter")) e.m_parameters.Add(ReadParameter(px, e));
            e.Data.Clear();
            foreach (var dx in x.Elements("Data")) e.Data[(string)dx.Attribute("key")] = ReadValue(dx);
        }

        public static XElement WriteDefinition(string tag, Definition d)
        {
            var x = new XElement(tag, new XAttribute("name", d.Name), new XAttribute("ptype", d.ParameterType.ToString()), new XAttribute("group", d.ParameterGroup.ToString()));
            if (d is InternalDefinition i && i.BuiltInParameter != BuiltInParameter.INVALID) x.Add(new XAttribute("bip", i.BuiltInParameter.ToString()));
            if (d is ExternalDefinition ex) x.Add(new XAttribute("guid", ex.GUID.ToString()));
            return x;
        }

        public static Definition ReadDefinition(XElement x)
        {
            var name = (string)x.Attribute("name");
            var ptype = (ParameterType)Enum.Parse(typeof(ParameterType), (string)x.Attribute("ptype") ?? "Invalid");
            Definition d;
            var guid = (string)x.Attribute("guid");
            var bip = (string)x.Attribute("bip");
            if (guid != null) d = new ExternalDefinition(name, new Guid(guid), ptype);
            else d = new InternalDefinition(name, bip == null ? BuiltInParameter.INVALID : (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), bip), ptype);
            var group = (string)x.Attribute("group");
            if (group != null) d.ParameterGroup = (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), group);
            return d;
        }

        static XElement WriteParameter(Parameter p)
        {
            var x = WriteDefinition("Parameter", p.m_definition);
            x.Add(new XAttribute("storage", p.m_storage.ToString()));
            if (p.m_readOnly) x.Add(new XAttribute("readOnly", true));
            if (p.m_hasValue) x.Add(WriteValue("Value", p.m_value));
            return x;
        }

        static Parameter ReadParameter(XElement x, Element owner)
        {
            var storage = (StorageType)Enum.Parse(typeof(StorageType), (string)x.Attribute("storage"));
            var p = new Parameter(owner, ReadDefinition(x), storage, (bool?)x.Attribute("readOnly") ?? false);
            var v = x.Element("Value");
            if (v != null) { p.m_value = ReadValue(v); p.m_hasValue = true; }
            return p;
        }

        public static XElement WriteValue(string tag, object value, params object[] content)
        {
            var x = new XElement(tag, content);
            switch (value)
            {
                case null: x.Add(new XAttribute("t", "null")); break;
                case string s: x.Add(new XAttribute("t", "s"), new XAttribute("v", s)); break;
                case int i: x.Add(new XAttribute("t", "i"), new XAttribute("v", i)); break;
                case double d: x.Add(new XAttribute("t", "d"), new XAttribute("v", d.ToString("R", Inv))); break;
                case bool b: x.Add(new XAttribute("t", "b"), new XAttribute("v", b)); break;
                case ElementId id: x.Add(new XAttribute("t", "id"), new XAttribute("v", id.IntegerValue)); break;
                case XYZ p: x.Add(new XAttribute("t", "xyz"), WriteXYZ("v", p)); break;
                case Curve c: x.Add(new XAttribute("t", "curve"), WriteCurve(c)); break;
                case List<ElementId> ids: x.Add(new XAttribute("t", "ids"), new XAttribute("v", string.Join(",", ids.Select(i => i.IntegerValue)))); break;
                case List<string> strs: x.Add(new XAttribute("t", "strs"), strs.Select(s => new XElement("s", s))); break;
                case List<double> ds: x.Add(new XAttribute("t", "ds"), new XAttribute("v", string.Join(",", ds.Select(d => d.ToString("R", Inv))))); break;
                case List<XYZ> ps: x.Add(new XAttribute("t", "xyzs"), ps.Select(p => WriteXYZ("p", p))); break;
                case List<Curve> cs: x.Add(new XAttribute("t", "curves"), cs.Select(WriteCurve)); break;
                case Dictionary<string, string> map: x.Add(new XAttribute("t", "map"), map.Select(kv => new XElement("e", new XAttribute("k", kv.Key), new XAttribute("v", kv.Value ?? "")))); break;
                default: throw new NotSupportedException("The stand-in cannot store a " + value.GetType().Name);
            }
            return x;
        }

        public static object ReadValue(XElement x)
        {
            var v = (string)x.Attribute("v");
            switch ((string)x.Attribute("t"))
            {
                case "s": return v;
                case "i": return int.Parse(v, Inv);
                case "d": return double.Parse(v, Inv);
                case "b": return bool.Parse(v);
                case "id": return new ElementId(int.Parse(v, Inv));
                case "xyz": return ReadXYZ(x, "v");
                case "curve": return ReadCurve(x.Element("Curve"));
                case "ids": return string.IsNullOrEmpty(v) ? new List<ElementId>() : v.Split(',').Select(s => new ElementId(int.Parse(s, Inv))).ToList();
                case "strs": return x.Elements("s").Select(s => s.Value).ToList();
                case "ds": return string.IsNullOrEmpty(v) ? new List<double>() : v.Split(',').Select(s => double.Parse(s, Inv)).ToList();
                case "xyzs": return x.Elements("p").Select(p => ReadXYZ(p)).ToList();
                case "curves": return x.Elements("Curve").Select(ReadCurve).ToList();
                case "map": return x.Elements("e").ToDictionary(e => (string)e.Attribute("k"), e => (string)e.Attribute("v"));
            }
            return null;
        }

        public static XElement WriteXYZ(string tag, XYZ p)
        {
            return new XElement(tag, new XAttribute("x", p.X.ToString("R", Inv)), new XAttribute("y", p.Y.ToString("R", Inv)), new XAttribute("z", p.Z.ToString("R", Inv)));
        }

        public static XYZ ReadXYZ(XElement parent, string tag) { return ReadXYZ(parent.Element(tag)); }

        public static XYZ ReadXYZ(XElement x)
        {
            return new XYZ(double.Parse((string)x.Attribute("x"), Inv), double.Parse((string)x.Attribute("y"), Inv), double.Parse((string)x.Attribute("z"), Inv));
        }

        public static XElement WriteCurve(Curve c)
        {
            if (c is Line line)
            {
                if (line.IsBound) return new XElement("Curve", new XAttribute("kind", "Line"), WriteXYZ("start", line.GetEndPoint(0)), WriteXYZ("end", line.GetEndPoint(1)));
                return new XElement("Curve", new XAttribute("kind", "Line"), new XAttribute("unbound", true), WriteXYZ("origin", line.Origin), WriteXYZ("direction", line.Direction));
            }
            if (c is Arc arc)
                return new XElement("Curve", new XAttribute("kind", "Arc"), WriteXYZ("center", arc.Center), WriteXYZ("xdir", arc.XDirection), WriteXYZ("ydir", arc.YDirection),
                    new XAttribute("radius", arc.Radius.ToString("R", Inv)), new XAttribute("start", arc.GetEndParameter(0).ToString("R", Inv)), new XAttribute("end", arc.GetEndParameter(1).ToString("R", Inv)),
                    new XAttribute("bound", arc.IsBound));
            throw new NotSupportedException("The stand-in cannot store a " + c.GetType().Name);
        }

        public static Curve ReadCurve(XElement x)
        {
            if ((string)x.Attribute("kind") == "Line")
            {
                if ((bool?)x.Attribute("unbound") == true) return Line.CreateUnbound(ReadXYZ(x, "origin"), ReadXYZ(x, "direction"));
                return Line.CreateBound(ReadXYZ(x, "start"), ReadXYZ(x, "end"));
            }
            var arc = Arc.Create(ReadXYZ(x, "center"), double.Parse((string)x.Attribute("radius"), Inv), double.Parse((string)x.Attribute("start"), Inv), double.Parse((string)x.Attribute("end"), Inv), ReadXYZ(x, "xdir"), ReadXYZ(x, "ydir"));
            if ((bool?)x.Attribute("bound") == false) arc.MakeUnbound();
            return arc;
        }
    }
}
