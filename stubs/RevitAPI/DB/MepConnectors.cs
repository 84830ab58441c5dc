// Stand-in for Revit's API MEP connectors (Autodesk.Revit.DB.Connector, ConnectorManager,
// ConnectorSet, MEPModel). A connector is a view of its owner: MEP curves work theirs out from
// their location curve and size, family instances from connector definitions in their (or their
// type's) data. Links are kept on both owners' data ("MepLinks"), so they save, copy and roll
// back with the elements; a link counts only while both sides still hold it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The state of one connector, worked out by its owner.</summary>
    internal class ConnectorInfo
    {
        public XYZ Origin, Direction;
        public Domain Domain = Domain.DomainPiping;
        public ConnectorType Type = ConnectorType.End;
        public ConnectorProfileType Shape = ConnectorProfileType.Round;
        public MEPSystemClassification Classification;
        public FlowDirectionType Flow;
        public double Radius, Width, Height;

        /// <summary>X, Y, Z of the connector: Z points out of the owner, Y as near to up as it can be.</summary>
        public Transform CoordinateSystem()
        {
            var z = Direction.Normalize();
            var up = Math.Abs(z.Z) > 0.999 ? XYZ.BasisY : XYZ.BasisZ;
            var y = (up - z * up.DotProduct(z)).Normalize();
            var t = Transform.Identity;
            t.Origin = Origin; t.BasisZ = z; t.BasisY = y; t.BasisX = y.CrossProduct(z);
            return t;
        }
    }

    public partial class Element
    {
        /// <summary>The element's connectors; MEP curves and family instances override.</summary>
        internal virtual List<ConnectorInfo> MepConnectors() { return new List<ConnectorInfo>(); }

        internal ConnectorManager MepManager() { return MepConnectors().Count == 0 ? null : new ConnectorManager(this); }

        internal List<string> MepLinks(int index)
        {
            var all = GetData<List<string>>("MepLinks", null);
            return all == null || index >= all.Count || all[index] == "" ? new List<string>() : all[index].Split(';').ToList();
        }

        internal void MepSetLinks(int index, IEnumerable<string> links)
        {
            var all = new List<string>(GetData("MepLinks", new List<string>()));
            while (all.Count <= index) all.Add("");
            all[index] = string.Join(";", links);
            SetData("MepLinks", all);
        }

        /// <summary>The network of elements joined to this one through connectors.</summary>
        internal List<Element> MepNetwork()
        {
            var seen = new List<Element> { this };
            for (int i = 0; i < seen.Count; i++)
                foreach (var c in new ConnectorManager(seen[i]).Connectors)
                    foreach (Connector r in c.AllRefs)
                        if (!seen.Contains(r.Owner)) seen.Add(r.Owner);
            return seen;
        }

        /// <summary>The system of the network: the oldest system an element of it belongs to.</summary>
        internal MEPSystem MepFindSystem()
        {
            return MepNetwork().Select(e => m_document.GetElement(e.GetData<ElementId>("MepSystemId", null)) as MEPSystem)
                .Where(s => s != null).OrderBy(s => s.m_id).FirstOrDefault();
        }
    }

    public class Connector : APIObject
    {
        internal Connector(Element owner, int index) { Owner = owner; Id = index; }

        public Element Owner { get; private set; }
        public int Id { get; private set; }
        internal ConnectorInfo Info
        {
            get
            {
                var all = Owner.MepConnectors();
                if (Id >= all.Count) throw new Exceptions.InvalidObjectException("The connector no longer exists.");
                return all[Id];
            }
        }

        /// <summary>
        /// Origin can only be read in this stub, while Revit's Connector.Origin can also be set on
        /// connectors of MEP curves.
        /// </summary>
        public XYZ Origin { get { return Info.Origin; } }
        public Transform CoordinateSystem { get { return Info.CoordinateSystem(); } }
        public Domain Domain { get { return Info.Domain; } }
        public ConnectorType ConnectorType { get { return Info.Type; } }
        public ConnectorProfileType Shape { get { return Info.Shape; } }
        public FlowDirectionType Direction { get { return Info.Flow; } }

        public Plumbing.PipeSystemType PipeSystemType { get { var i = Info; return i.Domain == Domain.DomainPiping ? (Plumbing.PipeSystemType)i.Classification : Plumbing.PipeSystemType.UndefinedSystemType; } }
        public Mechanical.DuctSystemType DuctSystemType { get { var i = Info; return i.Domain == Domain.DomainHvac ? (Mechanical.DuctSystemType)i.Classification : Mechanical.DuctSystemType.UndefinedSystemType; } }
        public Electrical.ElectricalSystemType ElectricalSystemType { get { var i = Info; return i.Domain == Domain.DomainElectrical ? (Electrical.ElectricalSystemType)i.Classification : Electrical.ElectricalSystemType.UndefinedSystemType; } }

        private ConnectorInfo Sized(bool round)
        {
            var i = Info;
            if ((i.Shape == ConnectorProfileType.Round) != round) throw new Exceptions.InvalidOperationException(round ? "The connector is not round." : "The connector is round.");
            return i;
        }

        public double Radius { get { return Sized(true).Radius; } }
        public double Width { get { return Sized(false).Width; } }
        public double Height { get { return Sized(false).Height; } }

        public MEPSystem MEPSystem { get { return Owner.MepFindSystem(); } }

        private string Key { get { return Owner.m_id + ":" + Id; } }

        private static Connector Parse(Document doc, string key)
        {
            var parts = key.Split(':');
            var owner = doc.GetElement(new ElementId(int.Parse(parts[0])));
            int index = int.Parse(parts[1]);
            return owner == null || index >= owner.MepConnectors().Count ? null : new Connector(owner, index);
        }

        /// <summary>The connectors joined to this one (links that both sides still hold).</summary>
        public ConnectorSet AllRefs
        {
            get
            {
                var set = new ConnectorSet();
                foreach (var key in Owner.MepLinks(Id))
                {
                    var other = Parse(Owner.Document, key);
                    if (other != null && other.Owner.MepLinks(other.Id).Contains(Key)) set.Insert(other);
                }
                return set;
            }
        }

        public bool IsConnected { get { return !AllRefs.IsEmpty; } }
        public bool IsConnectedTo(Connector other) { return AllRefs.Contains(other); }

        public void ConnectTo(Connector other)
        {
            if (other == null || other.Equals(this) || other.Owner == Owner) throw new Exceptions.ArgumentException("A connector cannot connect to itself or its owner.");
            if (IsConnectedTo(other)) throw new Exceptions.InvalidOperationException("The connectors are already connected.");
            Owner.MepSetLinks(Id, AllRefs.Select(c => c.Key).Concat(new[] { other.Key }));
            other.Owner.MepSetLinks(other.Id, other.AllRefs.Select(c => c.Key).Concat(new[] { Key }));
        }

        public void DisconnectFrom(Connector other)
        {
            if (!IsConnectedTo(other)) throw new Exceptions.InvalidOperationException("The connectors are not connected.");
            Owner.MepSetLinks(Id, AllRefs.Where(c => !c.Equals(other)).Select(c => c.Key));
            other.Owner.MepSetLinks(other.Id, other.AllRefs.Where(c => !c.Equals(this)).Select(c => c.Key));
        }

        public override bool Equals(object obj) { return obj is Connector c && c.Owner == Owner && c.Id == Id; }
        public override int GetHashCode() { return Owner.m_id * 31 + Id; }
    }

    public class ConnectorSetIterator : APIObjectIterator<Connector>
    {
        internal ConnectorSetIterator(List<Connector> items) : base(items) { }
    }

    public class ConnectorSet : APIObjectSet<Connector>
    {
        public new ConnectorSetIterator ForwardIterator() { return new ConnectorSetIterator(m_items); }
    }

    public class ConnectorManager : APIObject
    {
        internal ConnectorManager(Element owner) { Owner = owner; }
        public Element Owner { get; private set; }

        public ConnectorSet Connectors
        {
            get
            {
                var set = new ConnectorSet();
                for (int i = 0; i < Owner.MepConnectors().Count; i++) set.Insert(new Connector(Owner, i));
                return set;
            }
        }
    }
}
