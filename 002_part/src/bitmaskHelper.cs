/*
 * Bit masks for values packed into an int: GenerateBitMask(4, 5) has bits 4 to 8 set.
 */
public static class bitmaskHelper
{
	public static int GenerateBitMask(int startBit, int bitCount)
	{
		return (int)((((long)1 << bitCount) - 1) << startBit);
	}
}
