// Stand-in for the Smooth.Slinq and Smooth.Algebraics plug-in: Slinq sequences hand their work on to System.Linq; Option is only named by a delegate type, nothing reads it.
using System.Collections.Generic;
using System.Linq;
using Smooth.Delegates;

namespace Smooth.Algebraics
{
    public struct Option<T>
    {
    }
}

namespace Smooth.Slinq
{
    public struct Sequence<T>
    {
        private readonly IEnumerable<T> items;

        public Sequence(IEnumerable<T> items)
        {
            this.items = items;
        }

        public Sequence<T> OrderBy<K>(DelegateFunc<T, K> selector)
        {
            return new Sequence<T>(items.OrderBy(item => selector(item)));
        }

        public List<T> ToList()
        {
            return items.ToList();
        }
    }

    public static class Slinqable
    {
        public static Sequence<T> Slinq<T>(this IEnumerable<T> items)
        {
            return new Sequence<T>(items);
        }
    }
}
