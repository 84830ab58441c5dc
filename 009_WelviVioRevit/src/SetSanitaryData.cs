/*
 * Holds the data describing one sanitary fixture. This covers a short name, terminal list and key
 * terminal strings, a type string, and point, cold and hot offsets. It also holds an int Trap,
 * drainage and feed equivalents and flows, cold and hot angles, and cold and hot points with
 * direction vectors. No field has an initializer and nothing is derived, so strings and points
 * start null and numbers start at 0. Each property sets and gets its field directly.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WelviVio.Revit
{
    public class SetSanitaryData
    {
        string shortName;
        string supplyTerminalList;
        string keyTerminal;
        string sanitaryType;
        double pointOffset;
        double coldOffset;
        double hotOffset;
        /// <summary>
        /// A plain int starting at 0. No allowed values are defined here.
        /// </summary>
        int trap;
        double drainEquivalent;
        double drainFlow;
        double feedEquivalent;
        double feedFlow;
        /// <summary>
        /// Both angles are stored as given, and this class states no unit for them.
        /// </summary>
        double coldAngle;
        double hotAngle;
        /// <summary>
        /// Each point and its direction vector are separate fields. Nothing ties a vector to its
        /// point, so both must be assigned together to stay in step.
        /// </summary>
        XYZ hotPoint;
        XYZ coldPoint;
        XYZ hotPointVector;
        XYZ coldPointVector;

        public string ShortName
        {   set { shortName = value; }
            get { return shortName; }
        }
        public string SupplyTerminalList
        {
            set { supplyTerminalList = value; }
            get { return supplyTerminalList; }
        }
        public string KeyTerminal{
            set { keyTerminal = value; }
            get { return keyTerminal; }
        }
       
        public string SanitaryType{
            set { sanitaryType = value; }
            get { return sanitaryType; }
        }
        
        public double PointOffset{
            set { pointOffset = value; }
            get { return pointOffset; }
        }
        public double ColdOffset{
            set { coldOffset = value; }
            get { return coldOffset; }
        }
        public double HotOffset{
            set { hotOffset = value; }
            get { return hotOffset; }
        }
        public int Trap{
            set { trap = value; }
            get { return trap; }
        }
        public double DrainEquivalent{
            set { drainEquivalent = value; }
            get { return drainEquivalent; }
        }
        public double DrainFlow{
            set { drainFlow = value; }
            get { return drainFlow; }
        }
        public double FeedEquivalent{
            set { feedEquivalent = value; }
            get { return feedEquivalent; }
        }
        public double FeedFlow{
            set { feedFlow = value; }
            get { return feedFlow; }
        }
        public double ColdAngle{
            set { coldAngle = value; }
            get { return coldAngle; }
        }
        public double HotAngle{
            set { hotAngle = value; }
            get { return hotAngle; }
        }

        public XYZ HotPointVector
        {
            set { hotPointVector = value; }
            get { return hotPointVector; }
        }
        public XYZ ColdPointVector
        {
            set { coldPointVector = value; }
            get { return coldPointVector; }
        }
        public XYZ HotPoint
        {
            set { hotPoint = value; }
            get { return hotPoint; }
        }
        public XYZ ColdPoint
        {
            set { coldPoint = value; }
            get { return coldPoint; }
        }
    }
}
