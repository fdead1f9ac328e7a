// A stand-in for the store plug-in: there is no store here, so nothing is ever bought.
public class PaymentManagerExample {
	/// <summary>
	/// There is no store to connect to.
	/// </summary>
	public static void init () {
	}

	/// <summary>
	/// The store answers unpaid: the item is not bought and nothing unlocks.
	/// </summary>
	public static void buyItem (string sku) {
		System.Console.WriteLine("Store: " + sku + " was not bought");
	}
}
