/*
 * Hides itself once unlockState[0] is 1; otherwise pressing plays a click that follows the Sound
 * object's mute setting, and releasing buys the unlock item or, with Restore set, restores
 * purchases.
 */
using UnityEngine;

public class CallMarket : MonoBehaviour {
	public bool Restore;
	
	void Awake(){
		if (Single.Instance().unlockState[0]==1){
		    gameObject.SetActive(false);
		}	
	}

	void OnMouseDown(){
		audio.mute=GameObject.Find("Sound").GetComponent<AudioSource>().mute;
		audio.Play();
	}
	
	void OnMouseUp(){
		if (!Restore){
			PaymentManagerExample.buyItem("com.EldeVik.StoneAge.UnlockAllMap");
		} else {
			// Restore In App Purchase
			IOSInAppPurchaseManager.instance.restorePurchases();
		}		
	}
}
