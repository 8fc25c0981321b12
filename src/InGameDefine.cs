/*
 * Holds Gold as the int 1, inside a static class named like an enum.
 */
namespace InGameDefine
{
    public static class enum_GrowUpResource
    {
        public const int Gold = 1;
    }
}
