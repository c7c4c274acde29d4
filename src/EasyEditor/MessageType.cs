/*
 * Message severity levels in declared order: Info 0, Warning 1, Error 2.
 */
namespace EasyEditor
{
    public enum MessageType
    {
        Info, Warning, Error
    }
}
