/*
 * Prepares the text of the save file for the serializer: a file written with a byte order mark or
 * padded with blanks and nulls (an interrupted write) is cut back to its JSON.
 */
namespace DRATEREX.Town.Core
{
    public static class SaveDataParseManager
    {
        public static string TryParseSaveData( string saveData )
        {
            if( string.IsNullOrEmpty( saveData ) )
                return string.Empty;

            return saveData.Trim( '\uFEFF', '\0', ' ', '\t', '\r', '\n' );
        }
    }
}
