/*
 * Holds one integer set of ceiling, wall and ground reflectances, and prints the three values on
 * separate lines.
 */
namespace LampUseFactorManager
{
    public class FactorGroup
    {
        public int ceiRef;
        public int wallRef;
        public int groundRef;
        public FactorGroup(int c, int w, int g)
        {
            ceiRef = c;
            wallRef = w;
            groundRef = g;
        }

        public override string ToString()
        {
            return ceiRef + "\n" + wallRef + "\n" + groundRef;
        }
    }
}
