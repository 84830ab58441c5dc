/*
 * Gives short constant names to ConnectorProfileType values; because they are const, their values
 * are copied into calling code at compile time.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>连接件截面形状</summary>
    public static class ConnectorSharp
    {
        public const ConnectorProfileType Round = ConnectorProfileType.Round;
        public const ConnectorProfileType Rect = ConnectorProfileType.Rectangular;
        public const ConnectorProfileType Oval = ConnectorProfileType.Oval;
        public const ConnectorProfileType Invalid = ConnectorProfileType.Invalid;
    }
}
