/*
 * Removal flags for a zip: Both is 0x3, which is Left 0x1 combined with Right 0x2.
 */
using System;

namespace Smooth.Slinq.Context
{
[Flags]
public enum ZipRemoveFlags
{
	None = 0x0,
	Left = 0x1,
	Right = 0x2,
	Both = 0x3
}
}
