/*
 * Scene kinds with explicit values; the members are not listed in value order.
 */
namespace Race
{
    public enum ScenceType
    {
        Null = -1,
        Login = 1,
        Loading = 3,
        Main = 2,
        EnterMain = 6,
        Race = 4,
        Empty = 5
    }
}
