/*
 * Gives each platform the same value as its PlatformCompatibility bit, so casting between the two
 * enums keeps the platform, e.g. Linux is 128 in both.
 */
namespace EasyEditor
{
    public enum Compatibility
    {
        iOS = PlatformCompatibility.iOS,
        Android = PlatformCompatibility.Android,
        WindowsPhone = PlatformCompatibility.WindowsPhone,
        PS4 = PlatformCompatibility.PS4,
        Wii = PlatformCompatibility.Wii,
        XBoxOne = PlatformCompatibility.XBoxOne,
        WindowsDesktop = PlatformCompatibility.WindowsDesktop,
        Linux = PlatformCompatibility.Linux,
        MacOS = PlatformCompatibility.MacOS
    }
}
