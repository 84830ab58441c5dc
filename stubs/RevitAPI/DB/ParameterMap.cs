// Stand-in for Revit's API parameter map (Autodesk.Revit.DB.ParameterMap, Element.ParametersMap):
// an element's parameters by name.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ParameterMap : APIObject
    {
        private readonly Element m_element;
        internal ParameterMap(Element element) { m_element = element; }
        public bool Contains(string key) { return m_element.AllParameters().Any(p => p.Definition.Name == key); }
    }

    public partial class Element
    {
        public ParameterMap ParametersMap { get { return new ParameterMap(this); } }
    }
}
