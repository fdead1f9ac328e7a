// A stand-in for the store plug-in's purchase manager: there is no store here, so no purchase is
// ever found to restore.
public class IOSInAppPurchaseManager {
	public static IOSInAppPurchaseManager instance = new IOSInAppPurchaseManager();

	public void restorePurchases () {
		System.Console.WriteLine("Store: no purchases to restore");
	}
}
