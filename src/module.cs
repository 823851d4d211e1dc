internal partial class Module
{
	/// <summary>
	/// The extern methods from here down have no managed body; MethodImplOptions.Unmanaged binds
	/// each to native code, PreserveSig hands the native return value back unchanged, and
	/// SuppressUnmanagedCodeSecurity skips the security stack walk on every call. Pointer arguments
	/// must point to memory that stays in place, such as unmanaged or pinned buffers. Strings
	/// passed to the C string functions must end in a zero byte.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte *strcat(sbyte *p0, sbyte *p1);

	/// <summary>
	/// C runtime _itoa writes the text of p0 into the buffer p1 in radix p2. The buffer must be
	/// large enough for every digit, the sign and the terminator.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte *_itoa(int p0, sbyte *p1, int p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte *strcpy(sbyte *p0, sbyte *p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void free(void *p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void *memcpy(void *p0, void *p1, uint p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void str2ddt(sbyte *p0, int *p1, int *p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void *memset(void *p0, int p1, uint p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void *malloc(uint p0);

	/// <summary>
	/// hadf16c1 through hadf25c1 share one signature: three short values followed by eighteen sbyte
	/// pointers, p3 to p20, returning a short. A call must supply exactly that many arguments in
	/// that order.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf16c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf17c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf18c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf19c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf20c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf21c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf22c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf23c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf24c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf25c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20);

	/// <summary>
	/// hadf26c1, hadf27c1 and hadf28c1 take the same three short values but 28 sbyte pointers, p3
	/// to p30. This is ten more than hadf16c1 to hadf25c1, so the two groups are not
	/// interchangeable at a call site.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf26c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20, sbyte *p21, sbyte *p22, sbyte *p23, sbyte *p24, sbyte *p25, sbyte *p26, sbyte *p27, sbyte *p28, sbyte *p29, sbyte *p30);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf27c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20, sbyte *p21, sbyte *p22, sbyte *p23, sbyte *p24, sbyte *p25, sbyte *p26, sbyte *p27, sbyte *p28, sbyte *p29, sbyte *p30);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe short hadf28c1(short p0, short p1, short p2, sbyte *p3, sbyte *p4, sbyte *p5, sbyte *p6, sbyte *p7, sbyte *p8, sbyte *p9, sbyte *p10, sbyte *p11, sbyte *p12, sbyte *p13, sbyte *p14, sbyte *p15, sbyte *p16, sbyte *p17, sbyte *p18, sbyte *p19, sbyte *p20, sbyte *p21, sbyte *p22, sbyte *p23, sbyte *p24, sbyte *p25, sbyte *p26, sbyte *p27, sbyte *p28, sbyte *p29, sbyte *p30);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int ddtcmp(int *p0, int *p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ddt2str(int *p0, sbyte *p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int atoi(sbyte *p0);

	/// <summary>
	/// _iobuf is the C runtime stream type, so p1 must be a stream pointer obtained from the C
	/// runtime.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int fputs(sbyte *p0, _iobuf *p1);

	/// <summary>
	/// Takes an int, so an sbyte argument is sign-extended before the call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int isdigit(int p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint strlen(sbyte *p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int memcmp(void *p0, void *p1, uint p2);

	/// <summary>
	/// C ctime formats the seconds value that p0 points to. The text it returns lives in a buffer
	/// owned by the runtime, so copy it before calling ctime again.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte *ctime(int *p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe int time(int *p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern int putchar(int p0);

	/// <summary>
	/// Writes the sentinel -32768 into fourteen ints of the record and leaves every other byte
	/// untouched. One int sits at byte offset 3820, and thirteen more occupy a contiguous run
	/// starting at offset 3824.
	/// </summary>
	public static unsafe void InitializeDrgs(stgdds *input)
	{
		*(int *)((nint)input + 3820) = -32768;
		// The counter runs from 16 to 28 inclusive, which is 13 iterations, and n - 16 turns it
		// into slot 0 to 12. For example, n = 28 lands at 3824 + 12 * 4 = 3872, so the run ends
		// with the int at 3872 to 3875.
		int n = 16;
		while (n <= 28)
		{
			*(int *)((nint)input + 3824 + ((nint)(n - 16) * 4)) = -32768;
			n++;
		}
	}

	/// <summary>
	/// Copies two 250-byte blocks, bytes 0 to 249 and 250 to 499, from source to dest, each paired
	/// with one int. The int at offset 1000 goes with the first block and the int at 1004 with the
	/// second. Nothing else in dest changes.
	/// </summary>
	public static unsafe void restoreCodes(stgdds *dest, stgdds *source)
	{
		// The first block and its companion int at 1000 are copied before the second block and its
		// int at 1004. dest and source must not overlap, because memcpy gives no result for
		// overlapping regions.
		memcpy(dest, source, 250u);
		*(int *)((nint)dest + 1000) = *(int *)((nint)source + 1000);
		memcpy((void *)((nint)dest + 250), (void *)((nint)source + 250), 250u);
		*(int *)((nint)dest + 1004) = *(int *)((nint)source + 1004);
	}

	/// <summary>
	/// Converts ASCII lowercase letters to uppercase in place, stopping at the first zero byte.
	/// Bytes outside 97 to 122, including any with the high bit set (negative as sbyte), are
	/// written back unchanged.
	/// </summary>
	public static unsafe void upper(sbyte *str)
	{
		while (*str != 0)
		{
			int n;
			// Shifting by 65 - 97 maps a letter to its capital. For example, 'q' is 113, and 113 -
			// 97 + 65 = 81, which is 'Q'.
			if (*str >= 97 && *str <= 122) n = *str - 97 + 65;
			else n = *str;
			*str = (sbyte)n;
			str = (sbyte *)((nint)str + 1);
		}
	}

	/// <summary>
	/// Returns 1 when the field, after leading spaces, starts like a number, and 0 otherwise. Only
	/// the first one or two characters after the spaces are examined, so "7x" returns 1 and "."
	/// alone returns 0.
	/// </summary>
	public static unsafe int isfloat(sbyte *buf, int len)
	{
		sbyte *n = buf;
		// The loop stops only at a byte that is not a space, reducing len by one for each space
		// skipped. A field of exactly len spaces therefore reaches len == 0 below.
		while (*n == 32)
		{
			n = (sbyte *)((nint)n + 1);
			len--;
		}
		if (len == 0) return 0;
		if (isdigit(*n) != 0) return 1;
		// A leading decimal point counts only if at least two characters remain and the second is
		// a digit. For example, " .5" with len 3 skips one space, leaving len 2, and then returns
		// 1.
		if (len > 1 && *n == 46 && isdigit(*(sbyte *)((nint)n + 1)) != 0) return 1;
		return 0;
	}

	/// <summary>
	/// Checks only the first character after leading spaces. The result is isdigit's own value, so
	/// callers should test for nonzero rather than for 1.
	/// </summary>
	public static unsafe int isinteger(sbyte *buf, int len)
	{
		sbyte *n = buf;
		while (*n == 32)
		{
			n = (sbyte *)((nint)n + 1);
			len--;
		}
		if (len == 0) return 0;
		return isdigit(*n);
	}

	/// <summary>
	/// Copies at most n - 1 bytes from s2 into s1, pads with spaces up to n - 1 bytes, and writes a
	/// zero byte at s1[n - 1]. s1 always receives a fixed-width, terminated field. For example, n =
	/// 6 and s2 = "ab" give "ab" followed by three spaces, with the terminator at index 5.
	/// </summary>
	public static unsafe void stccpy(sbyte *s1, sbyte *s2, int n)
	{
		// Reserves one byte for the terminator. When n is 0 or less, neither loop runs and only
		// s1[0] is set to zero.
		n--;
		while (n > 0 && *s2 != 0)
		{
			*s1 = *s2;
			n--;
			s1 = (sbyte *)((nint)s1 + 1);
			s2 = (sbyte *)((nint)s2 + 1);
		}
		while (n > 0)
		{
			*s1 = 32;
			s1 = (sbyte *)((nint)s1 + 1);
			n--;
		}
		*s1 = 0;
	}

	/// <summary>
	/// Returns 1 when the first n bytes of str are all spaces, and 0 otherwise. The method does not
	/// stop at a zero byte, so str must hold n readable bytes.
	/// </summary>
	public static unsafe int blank(sbyte *str, int n)
	{
		bool allBlank;
		// Up to five bytes are checked with a single memcmp against Module.ct, whose first n bytes
		// must therefore match the expected blank pattern. When n is 0, memcmp compares nothing
		// and the method returns 1.
		if (n <= 5) allBlank = memcmp(str, Module.ct, (uint)n) == 0;
		else
		{
			allBlank = true;
			// For longer fields, the loop exits at the first byte that is not a space, so the work
			// stops early on non-blank input.
			while (n > 0)
			{
				if (*str != 32)
				{
					allBlank = false;
					break;
				}
				n--;
				str = (sbyte *)((nint)str + 1);
			}
		}
		return allBlank ? 1 : 0;
	}

	/// <summary>
	/// Copies exactly len bytes, including any zero bytes inside them, and then terminates the
	/// copy. outstr must have room for len + 1 bytes.
	/// </summary>
	public static unsafe sbyte *NullStr(sbyte *instr, sbyte *outstr, int len)
	{
		memcpy(outstr, instr, (uint)len);
		*(outstr + len) = 0;
		// Returning outstr lets the call be used directly as a string argument to another call.
		return outstr;
	}

	/// <summary>
	/// Ignores argc and argv and returns the result of testIt as the program's exit value.
	/// </summary>
	public static unsafe int main(int argc, sbyte **argv) => testIt();
}
