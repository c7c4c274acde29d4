/*
 * Marks an object that a touch can grab without panning the camera.
 */
namespace DRATEREX.Town.Core
{
    public interface ICameraBlocker
    {
    }
}
