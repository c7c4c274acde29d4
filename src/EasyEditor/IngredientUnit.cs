/*
 * Units for ingredient amounts; Spoon is 0, so it is the default.
 */
namespace EasyEditor
{
    public enum IngredientUnit
    {
        Spoon, Cup, Bowl, Piece
    }
}
