using System.Runtime.CompilerServices;
using jQueryApi;

namespace Nsb.Classes
{
    /// <summary>The jQuery UI plugins of a jQueryObject.</summary>
    [Imported]
    public interface Jewl
    {
        jQueryObject Position(Dictionary how);
        jQueryObject Draggable(Dictionary options);
    }
}
