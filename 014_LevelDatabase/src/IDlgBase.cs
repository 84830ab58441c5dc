/*
 * Describes the shared state of a Revit-hosted dialog: the UIApplication, the current subject,
 * category and object, the family ListView and category TreeView controls, and a ShowType method.
 */
using System.Windows.Forms;
using Autodesk.Revit.UI;

namespace LevelDatabase
{
    public interface IDlgBase
    {
        UIApplication UiApp
        {
            get;
            set;
        }

        DbSubject CurrentSubject
        {
            get;
            set;
        }

        DbCategory CurrentCategory
        {
            get;
            set;
        }

        ListView LvFamily
        {
            get;
        }

        DbObject CurrentObject
        {
            get;
            set;
        }
        TreeView TrCategory
        {
            get;
        }

        void ShowType();
    }
}
