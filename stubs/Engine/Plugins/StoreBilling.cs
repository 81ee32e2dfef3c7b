// Stand-in for the store billing services (Google Play billing, the App Store, Facebook payments):
// no store is reached and every purchase answers unpaid. Only a test's own call may set it paid.
using System;
using UnityEngine;

public static class StoreBilling
{
	static bool paid;

	/// <summary>For tests only: the answer every later purchase gets.</summary>
	public static void SetPaidForTests(bool value) { paid = value; }

	public static void Purchase(string store, string product, Action<bool> done)
	{
		Debug.Log("Store " + store + ": purchase of " + product + (paid ? " paid" : " not paid"));
		done(paid);
	}
}
