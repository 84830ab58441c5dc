/*
 * Empty class holding only a public parameterless constructor.
 */
namespace DBService
{
    public class Utils
    {
        public Utils()
        {
        }
    }
}
