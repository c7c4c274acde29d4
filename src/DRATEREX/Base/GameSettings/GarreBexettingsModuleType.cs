namespace DRATEREX.Base.GameSettings
{
    public enum GarreBexettingsModuleType
    {
        NONE,
        SFX,
        MUSIC,
        RESETIAP,
        RESETGAME,
        CUSTOM
    }
}
