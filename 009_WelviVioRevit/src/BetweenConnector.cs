/*
 * Pairs a Revit element with a start and an end connector so they can be passed around as one
 * value; it only stores what it is given and does no checks.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public class BetweenConnector
    {
        private Element elem;
        private Connector startConnector;
        private Connector endConnector;

        /// <summary>
        /// This constructor leaves the element and both connectors null until the properties are
        /// set.
        /// </summary>
        public BetweenConnector()
        {
        }

        /// <summary>
        /// The arguments are stored as given; nothing checks that the two connectors belong to the
        /// element.
        /// </summary>
        public BetweenConnector(Element elem, Connector startConnector, Connector endConnector)
        {
            this.elem = elem;
            this.startConnector = startConnector;
            this.endConnector = endConnector;
        }

        public Element Element { get => elem; set => elem = value; }
        public Connector StartConnector { get => startConnector; set => startConnector = value; }
        public Connector EndConnector { get => endConnector; set => endConnector = value; }
    }
}
