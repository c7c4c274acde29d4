/*
 * Lists the kinds of game settings module; NONE is first, so it is the enum's zero default.
 */
namespace DRATEREX.Base.GameSettings
{
    public enum GameSettingsModuleType
    {
        NONE,
        SFX,
        MUSIC,
        RESETIAP,
        RESETGAME,
        CUSTOM
    }
}
