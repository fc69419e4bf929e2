/*
 * Short codes Created, Active, Closed as 0 to 2; zero is the default.
 */
namespace Common.Types
{
    public enum GameNewType : short
    {
        Created = 0,

        Active = 1,

        Closed = 2
    }
}
