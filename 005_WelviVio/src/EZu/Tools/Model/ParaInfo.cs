/*
 * Describes one parameter to be added or set: its name, its value kept as text, its Revit
 * ParameterType, its built-in parameter group, and whether it is an instance or a type parameter.
 * The class only stores these through properties.
 */
namespace WelviVio.EZu.Tools.Model
{
    public class ParaInfo
    {
        public ParaInfo()
        {
        }

        private string paraName;
        public string ParaName
        {
            get { return paraName; }
            set { paraName = value; }
        }

        /// <summary>
        /// Held as a string whatever ParaType says, so any conversion to a typed value happens
        /// outside this class.
        /// </summary>
        private string paraValue;
        public string ParaValue
        {
            get { return paraValue; }
            set { paraValue = value; }
        }

        private Autodesk.Revit.DB.ParameterType paraType;
        public Autodesk.Revit.DB.ParameterType ParaType
        {
            get { return paraType; }
            set { paraType = value; }
        }

        private Autodesk.Revit.DB.BuiltInParameterGroup paraGroup;
        public Autodesk.Revit.DB.BuiltInParameterGroup ParaGroup
        {
            get { return paraGroup; }
            set { paraGroup = value; }
        }

        private bool isInstance;
        public bool IsInstance
        {
            get { return isInstance; }
            set { isInstance = value; }
        }
    }
}
