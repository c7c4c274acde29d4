/*
 * Horizontal image alignment; Left is 0, so it is the default.
 */
namespace EasyEditor
{
    public enum ImageAlignement
    {
        Left, Center, Right
    }
}
