/*
 * Step delegate that changes a context passed by ref and yields the next Option<T> through out.
 */
using Smooth.Algebraics;

namespace Smooth.Slinq.Context
{
public delegate void Mutator<T, C>(ref C context, out Option<T> next);
}
