/*
 * Declares two placement choices: PickElement is 0 and FamilySymbol is 1.
 */
namespace WelviVio.EZu.Tools.UI
{
    public enum PlaceType
    {
        PickElement,
        FamilySymbol
    }
}
