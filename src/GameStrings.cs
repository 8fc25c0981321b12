/*
 * Declares GameStrings.Type as an enum with no members, so only its default value 0 and casts
 * exist for it.
 */
namespace GameStrings
{
    public enum Type
    {
    }
}
