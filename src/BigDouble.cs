/*
 * Stores a large value as a count of overflowValue units plus a double remainder, and carries into
 * the count whenever the remainder grows past that limit. Every BigDouble shares the one static
 * overflowValue, so changing it changes the carry point for all of them.
 */
using UnityEngine;

public struct BigDouble {
	/// <summary>
	/// This is the carry threshold, and it is public and writable. The check is a strict
	/// greater-than, so an amount exactly equal to it stays uncarried.
	/// </summary>
	public static double overflowValue = 1e304;	// overflow.
	private int up_count;
	private double amount;

	/// <summary>
	/// +BigDouble.
	/// </summary>
	public static BigDouble operator + (BigDouble a, BigDouble b) {
		// a is a struct copy, so changing it here leaves the caller's operand untouched. Counts
		// add directly, and then the amounts are normalized. For example, 0.8e304 + 0.7e304 =
		// 1.5e304, which carries 1 into up_count and leaves 0.5e304.
		a.up_count += b.up_count;
		a.amount += b.amount;
		if (a.amount > overflowValue) {
			a.up_count += (int)(a.amount / overflowValue);
			a.amount %= overflowValue;
		}
		return a;
	}

	/// <summary>
	/// +BigDouble, Double.
	/// </summary>
	public static BigDouble operator + (BigDouble a, double b) {
		// Only the amount can overflow here. If b exceeds several multiples of overflowValue, the
		// integer division carries all of them at once.
		double _sum = a.amount + b;
		if (_sum > overflowValue) {
			a.up_count += (int)(_sum / overflowValue);
			_sum %= overflowValue;
		}
		a.amount = _sum;
		return a;
	}

	/// <summary>
	/// -BigDouble.
	/// </summary>
	public static BigDouble operator - (BigDouble a, BigDouble b) {
		return a;
	}

	/// <summary>
	/// -BigDouble, -Double.
	/// </summary>
	public static BigDouble operator - (BigDouble a, double b) {
		return a;
	}

	/// <summary>
	/// To String
	/// </summary>
	public override string ToString() {
		return null;
	}
}
