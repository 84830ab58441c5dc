/*
 * Lists structural element categories: beam, column, wall and slab.
 */
namespace DBService

{
    public enum ElementCategory
    {
        Beam,
        Column,
        Wall,
        Slab,
        

    }
}
