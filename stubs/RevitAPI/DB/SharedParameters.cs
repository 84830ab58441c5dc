// Stand-in for Revit's API shared parameter file (Autodesk.Revit.DB.DefinitionFile,
// DefinitionGroup, Definitions). Reads and writes the tab-separated shared parameter text file:
// "*GROUP ID NAME" and "*PARAM GUID NAME DATATYPE DATACATEGORY GROUP VISIBLE" rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Autodesk.Revit.DB
{
    public class DefinitionFile : APIObject
    {
        internal readonly List<DefinitionGroup> m_groups = new List<DefinitionGroup>();

        public string Filename { get; private set; }
        public DefinitionGroups Groups { get { return new DefinitionGroups(this); } }

        internal static DefinitionFile Open(string path)
        {
            var file = new DefinitionFile { Filename = path };
            var groupIds = new Dictionary<string, DefinitionGroup>();
            foreach (var line in File.ReadAllLines(path, IsUnicode(path) ? Encoding.Unicode : Encoding.UTF8))
            {
                var cells = line.Split('\t');
                if (cells[0] == "GROUP" && cells.Length >= 3)
                {
                    var g = new DefinitionGroup(file, cells[2]);
                    groupIds[cells[1]] = g;
                    file.m_groups.Add(g);
                }
                else if (cells[0] == "PARAM" && cells.Length >= 6)
                {
                    ParameterType type;
                    if (!Enum.TryParse(ToTypeName(cells[3]), true, out type)) type = ParameterType.Text;
                    DefinitionGroup g;
                    if (!groupIds.TryGetValue(cells[5], out g)) continue;
                    var d = new ExternalDefinition(cells[2], new Guid(cells[1]), type) { OwnerGroup = g, Visible = cells.Length < 7 || cells[6] != "0" };
                    if (cells.Length >= 8) d.Description = cells[7];
                    g.m_definitions.Add(d);
                }
            }
            return file;
        }

        static bool IsUnicode(string path)
        {
            var b = File.ReadAllBytes(path);
            return b.Length >= 2 && b[0] == 0xFF && b[1] == 0xFE;
        }

        static string ToTypeName(string dataType)
        {
            switch (dataType)
            {
                case "TEXT": return "Text";
                case "INTEGER": return "Integer";
                case "NUMBER": return "Number";
                case "LENGTH": return "Length";
                case "AREA": return "Area";
                case "VOLUME": return "Volume";
                case "ANGLE": return "Angle";
                case "URL": return "URL";
                case "MATERIAL": return "Material";
                case "YESNO": return "YesNo";
                default: return dataType;
            }
        }

        internal void Write()
        {
            var sb = new StringBuilder();
            sb.AppendLine("# This is a Revit shared parameter file.");
            sb.AppendLine("# Do not edit manually.");
            sb.AppendLine("*META\tVERSION\tMINVERSION");
            sb.AppendLine("META\t2\t1");
            sb.AppendLine("*GROUP\tID\tNAME");
            for (int i = 0; i < m_groups.Count; i++) sb.AppendLine("GROUP\t" + (i + 1) + "\t" + m_groups[i].Name);
            sb.AppendLine("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE");
            for (int i = 0; i < m_groups.Count; i++)
                foreach (var d in m_groups[i].m_definitions)
                    sb.AppendLine(string.Join("\t", "PARAM", d.GUID.ToString(), d.Name, d.ParameterType.ToString().ToUpperInvariant(), "", (i + 1).ToString(), d.Visible ? "1" : "0", d.Description ?? "", "1"));
            File.WriteAllText(Filename, sb.ToString(), new UTF8Encoding(false));
        }
    }

    public class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        private readonly DefinitionFile m_file;
        internal DefinitionGroups(DefinitionFile file) { m_file = file; }
        public int Size { get { return m_file.m_groups.Count; } }
        public bool IsEmpty { get { return Size == 0; } }
        public DefinitionGroup get_Item(string name) { return m_file.m_groups.FirstOrDefault(g => g.Name == name); }
        [System.Runtime.CompilerServices.IndexerName("Items")] public DefinitionGroup this[string name] { get { return get_Item(name); } }

        public DefinitionGroup Create(string name)
        {
            if (get_Item(name) != null) throw new Exceptions.ArgumentException("The group already exists.");
            var g = new DefinitionGroup(m_file, name);
            m_file.m_groups.Add(g);
            m_file.Write();
            return g;
        }

        public IEnumerator<DefinitionGroup> GetEnumerator() { return m_file.m_groups.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class DefinitionGroup : APIObject
    {
        internal DefinitionGroup(DefinitionFile file, string name) { m_file = file; Name = name; }
        internal readonly DefinitionFile m_file;
        internal readonly List<ExternalDefinition> m_definitions = new List<ExternalDefinition>();
        public string Name { get; private set; }
        public Definitions Definitions { get { return new Definitions(this); } }
    }

    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ParameterType type) { Name = name; Type = type; Visible = true; }
        public string Name { get; set; }
        public ParameterType Type { get; set; }
        public Guid? GUID { get; set; }
        public bool Visible { get; set; }
        public bool UserModifiable { get; set; } = true;
        public string Description { get; set; } = "";
    }

    public class Definitions : IEnumerable<Definition>
    {
        private readonly DefinitionGroup m_group;
        internal Definitions(DefinitionGroup group) { m_group = group; }
        public int Size { get { return m_group.m_definitions.Count; } }
        public bool IsEmpty { get { return Size == 0; } }
        public Definition get_Item(string name) { return m_group.m_definitions.FirstOrDefault(d => d.Name == name); }
        [System.Runtime.CompilerServices.IndexerName("Items")] public Definition this[string name] { get { return get_Item(name); } }
        public bool Contains(Definition definition) { return m_group.m_definitions.Contains(definition); }

        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (get_Item(options.Name) != null) throw new Exceptions.ArgumentException("The definition already exists in the group.");
            var d = new ExternalDefinition(options.Name, options.GUID ?? Guid.NewGuid(), options.Type) { OwnerGroup = m_group, Visible = options.Visible, Description = options.Description };
            m_group.m_definitions.Add(d);
            m_group.m_file.Write();
            return d;
        }

        public Definition Create(string name, ParameterType type) { return Create(new ExternalDefinitionCreationOptions(name, type)); }
        public Definition Create(string name, ParameterType type, bool visible) { return Create(new ExternalDefinitionCreationOptions(name, type) { Visible = visible }); }

        public IEnumerator<Definition> GetEnumerator() { return m_group.m_definitions.Cast<Definition>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
