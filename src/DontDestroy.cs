/*
 * Keeps one persistent instance across scene loads; later copies destroy themselves before
 * reaching init, so only the first runs PaymentManagerExample.init.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
	#region Singleton
	
	private static DontDestroy instance =null; 
	public static DontDestroy Instance{
	   get{
	   	   return instance;	   	     	
		}
	}
	
	#endregion
	
	void Awake () {
	   if (instance !=null && instance!=this){
	   	 Destroy(this.gameObject);
		 return;
	   }
	   PaymentManagerExample.init();
	   instance=this;
	   DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
