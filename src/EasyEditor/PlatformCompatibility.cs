/*
 * Gives one bit to each platform, so a set of platforms is an OR of them, e.g. iOS | Android = 3.
 */
namespace EasyEditor
{
    /**
     * Assingable compatibility tags
     */
    public enum PlatformCompatibility
    {
        iOS = 1 << 0,
        Android = 1 << 1,
        WindowsPhone = 1 << 2,
        PS4 = 1 << 3,
        Wii = 1 << 4,
        XBoxOne = 1 << 5,
        WindowsDesktop = 1 << 6,
        Linux = 1 << 7,
        MacOS = 1 << 8
    }
}
