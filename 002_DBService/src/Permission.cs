/*
 * Permission values View, Create, Remove, Edit and Admin, numbered 0 to 4.
 */
namespace DBService
{
    public enum Permission
    {
        View,
        Create,
        Remove,
        Edit,
        Admin,
    }
}
