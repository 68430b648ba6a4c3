/*
 * Plain integer width and height pair, used as the saved size in GigData.dim.
 */
using Nsb.Classes;

namespace WhirliGig.Classes
{
    public sealed class Dimension
    {
        public int height, width;
    }
}
