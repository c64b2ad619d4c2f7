/*
 * Stand-in for the optional menu add-on, whose settings the mod reads by reflection.
 */
namespace UtilityFrameworkMenu
{
    public class MenuSettings
    {
        public bool osWindows = true;
    }

    public class MenuMod
    {
        public static MenuSettings settings = new MenuSettings();
    }
}
