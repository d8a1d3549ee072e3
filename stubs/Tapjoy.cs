// Stand-in for the Tapjoy plugin (namespace TapjoyUnity): connect, a currency balance answered through
// OnGetCurrencyBalanceResponse (0 unless a test's own call to Earn adds currency), spending, and the
// offer wall placement, which only logs that it shows.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		static bool connected;
		static int balance;

		public static event Action<string, int> OnGetCurrencyBalanceResponse;

		internal static void Reset() { connected = false; balance = 0; OnGetCurrencyBalanceResponse = null; }

		public static bool IsConnected => connected;

		public static void Connect()
		{
			connected = true;
			Debug.Log("Tapjoy: connected");
		}

		public static void GetCurrencyBalance()
		{
			if (!connected) { Debug.Log("Tapjoy: not connected, no balance"); return; }
			OnGetCurrencyBalanceResponse?.Invoke("Cookies", balance);
		}

		public static void SpendCurrency(int amount)
		{
			balance -= amount;
			Debug.Log("Tapjoy: spent " + amount);
		}

		/// <summary>For a test's own call: currency earned on the offer wall.</summary>
		public static void Earn(int amount) => balance += amount;
	}

	public class TJPlacement
	{
		string placement;

		public static TJPlacement CreatePlacement(string name) => new TJPlacement { placement = name };
		public void RequestContent() => Debug.Log("Tapjoy: content requested for " + placement);
		public void ShowContent() => Debug.Log("Tapjoy: offer wall " + placement + " shows");
	}
}
