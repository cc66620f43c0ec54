/*
 * Data holder for one purchase receipt; fields default to empty or zero, and the provider defaults
 * to Store unless one is passed.
 */
using UnityEngine;

public class IAPReceipt {

	public string sku = "";
	public long purchaseTime = 0;
	public string orderId = "";
	public IAPProvider provider = IAPProvider.Store;
	public string purchaseToken = "";
	public int purchaseState = 0;

	public IAPReceipt(){}
	
	public IAPReceipt(IAPProvider provider){
		this.provider = provider;
	}
}
