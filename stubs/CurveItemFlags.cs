// Stand-in: IsSame and IsToolTip are members of the maker's own ZedGraph build, which the served
// ZedGraph 5.2.1 lacks. These extension properties only keep each curve's flag.
using System.Runtime.CompilerServices;

namespace ZedGraph
{
    public static class CurveItemFlags
    {
        class Flags { public bool IsSame, IsToolTip; }

        static readonly ConditionalWeakTable<CurveItem, Flags> table = new ConditionalWeakTable<CurveItem, Flags>();

        extension(CurveItem curve)
        {
            public bool IsSame
            {
                get => table.GetOrCreateValue(curve).IsSame;
                set => table.GetOrCreateValue(curve).IsSame = value;
            }

            public bool IsToolTip
            {
                get => table.GetOrCreateValue(curve).IsToolTip;
                set => table.GetOrCreateValue(curve).IsToolTip = value;
            }
        }
    }
}
