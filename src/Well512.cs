/*
 * Static random-number generator with 16 words of shared state, seeded once from the clock through
 * System.Random.
 */
using System;

public class Well512 {

	private static uint[] state = new uint[16];
	private static uint index = 0;

	static Well512()
	{
		Random random = new Random((int)DateTime.UtcNow.Ticks);
		for (int i = 0; i < 16; i++) {
			state[i] = (uint)random.Next();
		}
	}

	/// <summary>
	/// With min 5 and max 10 this gives Next() % 5 + 5, a value from 5 to 9; if max equals min, the
	/// modulo divides by zero.
	/// </summary>
	internal static uint Next(int minValue, int maxValue)
	{
		return (uint)((long)Next() % (maxValue - minValue) + minValue);
	}

	/// <summary>
	/// A maxValue of 0 throws DivideByZeroException.
	/// </summary>
	public static uint Next(uint maxValue)
	{
		return Next() % maxValue;
	}

	public static uint Next()
	{
		uint current = state[index];
		uint tap = state[(index + 13) & 15];
		uint mixed = current ^ tap ^ (current << 16) ^ (tap << 15);

		tap = state[(index + 9) & 15];
		tap ^= (tap >> 11);

		current = state[index] = mixed ^ tap;
		uint masked = current ^ ((current << 5) & 0xDA442D24u);

		// Steps the index back by one modulo 16, so 0 becomes 15.
		index = (index + 15) & 15;
		current = state[index];
		state[index] = current ^ mixed ^ masked ^ (current << 2) ^ (mixed << 18) ^ (tap << 28);

		return state[index];
	}
}
