/*
 * Declares, for the compiler only, a Rotate call on jQuery objects that takes an options
 * dictionary.
 */
using System.Runtime.CompilerServices;
using jQueryApi;

namespace Canvas.Scripts.ImageRotate
{
    /// <summary>The image-rotate jQuery plugin.</summary>
    [Imported]
    public interface IRot
    {
        jQueryObject Rotate(Dictionary options);
    }
}
