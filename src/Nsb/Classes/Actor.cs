/*
 * A bare holder of one jQuery element, with no behaviour of its own.
 */
using jQueryApi;

namespace Nsb.Classes
{
    public class Actor
    {
        public jQueryObject Element;
    }
}
