// Stand-in for Revit's API element classes that a model browser lists by class (openings,
// roofs, beam systems, imports, railings, structural analysis and loads). The stand-in makes
// no such elements; the classes exist so that collectors of them really filter (and find none
// unless a document holds them).
namespace Autodesk.Revit.DB
{
    public partial class Opening : Element { protected internal Opening() { } }
    public partial class FootPrintRoof : HostObject { protected internal FootPrintRoof() { } }
    public partial class BeamSystem : Element { protected internal BeamSystem() { } }
    public partial class ImportInstance : Instance { protected internal ImportInstance() { } }
}

namespace Autodesk.Revit.DB.Architecture
{
    public partial class Railing : Element { protected internal Railing() { } }
}

namespace Autodesk.Revit.DB.Structure
{
    public partial class AnalyticalModel : Element { protected internal AnalyticalModel() { } }
    public partial class AnalyticalModelSurface : AnalyticalModel { protected internal AnalyticalModelSurface() { } }
    public partial class Truss : Element { protected internal Truss() { } }
    public partial class AreaLoad : Element { protected internal AreaLoad() { } }
    public partial class LineLoad : Element { protected internal LineLoad() { } }
}
