/*
 * Declares a WeldeRex class that only has an empty parameterless constructor.
 */
namespace WeldeRex
{
    public class WeldeRex
    {
        public WeldeRex()
        {
        }
    }
}
