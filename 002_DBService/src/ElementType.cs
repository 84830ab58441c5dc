/*
 * Enumerates the element type values Rac, Rst and Rme.
 */
namespace DBService
{
    public enum ElementType
    {
        Rac,
        Rst,
        Rme,
    }
}
