/*
 * An empty class that declares no members.
 */
namespace Nsb.Resources
{
    public class Name
    {
    }
}
