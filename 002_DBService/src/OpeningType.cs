/*
 * Opening type values; same names as ElementType, without Rac.
 */
namespace DBService
{
    public enum OpeningType
    {
        Rst,
        Rme,
    }
}
