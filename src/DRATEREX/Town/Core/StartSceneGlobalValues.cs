/*
 * Sound names shared by the start-scene animators and players.
 */
namespace DRATEREX.Town.Core
{
    public class StartSceneGlobalValues
    {
        public const string SoundPlayButton = "StartButton";
        public const string SoundLogo = "Start_LogoFallDown";
    }
}
