/*
 * Packs two integers into one int, high part shifted left 16 bits, and unpacks them; for example,
 * Pack(3, 5) gives 196613, and Unpack returns 3 and 5.
 */
namespace Utilities
{
	internal class PairPacker
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public PairPacker()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int Pack(int high, int low)
		{
			return (high << 16) + low;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void Unpack(int packed, out int high, out int low)
		{
			high = packed >> 16;
			// Shifting left then right sign-extends the low 16 bits, so low comes back as a signed
			// 16-bit value.
			low = packed << 16 >> 16;
		}
	}
}
