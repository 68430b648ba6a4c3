/*
 * Plain integer left and top pair, used for GigData's saved offset and position.
 */
using Nsb.Classes;

namespace WhirliGig.Classes
{
    public sealed class Pos
    {
        public int Left, Top;
    }
}
