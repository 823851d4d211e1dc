// The types and members that module.cs (the managed surface of the native CMS DRG grouper) uses
// but does not declare. Only there so that module.cs compiles: nothing in the program calls Module,
// and its extern methods have no native code behind them here.
using System.Runtime.InteropServices;

// The grouper's record: dx code block (bytes 0-249), px code block (250-499), the dx/pr counts
// (ints at 1000, 1004) and the result slots (int at 3820, ints at 3824-3872 for grouper versions 16-28).
[StructLayout(LayoutKind.Sequential, Size = 3876)]
internal unsafe struct stgdds
{
	public fixed byte raw[3876];
}

// The C runtime's FILE; only ever used through a pointer.
[StructLayout(LayoutKind.Sequential)]
internal struct _iobuf
{
}

internal partial class Module
{
	// Five blanks, NUL-terminated: blank() compares short codes with it.
	internal static unsafe sbyte *ct = (sbyte *)Marshal.StringToHGlobalAnsi("     ");

	// Self-test of the helpers that need no native code; 0 = passed.
	internal static unsafe int testIt()
	{
		stgdds rec;
		InitializeDrgs(&rec);
		for (int n = 0; n <= 13; n++)
		{
			if (*(int *)((byte *)&rec + 3820 + n * 4) != -32768) return 1;
		}
		sbyte *buf = stackalloc sbyte[8];
		sbyte *src = stackalloc sbyte[4];
		src[0] = 97; src[1] = 98; src[2] = 99; src[3] = 0;   // "abc"
		stccpy(buf, src, 6);                                  // "abc  "
		upper(buf);
		if (buf[0] != 65 || buf[2] != 67 || buf[3] != 32 || buf[5] != 0) return 1;
		return 0;
	}
}
