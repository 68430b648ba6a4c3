/*
 * An empty class that declares no members.
 */
namespace Yoshi.Classes
{
    public class PkgBase
    {
    }
}
