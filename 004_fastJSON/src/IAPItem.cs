/*
 * Pairs an in-app item's static definition with the player's ownership record and, once it is set,
 * the store's data for it. The item reports valid store data only after SetProviderData has
 * received a non-null value.
 */
using Newtonsoft.Json;
using UnityEngine;

public class IAPItem
{
	public IAPItemData data;
	public IAPPlayerData ipd;
	private IAPProviderData providerData;

	public IAPItem(IAPItemData data, IAPPlayerData pd)
	{
		this.data = data;
		this.ipd = pd;
	}

	public IAPProviderData GetProviderData()
	{
		return providerData;
	}

	public void SetProviderData(IAPProviderData data)
	{
		providerData = data;
	}

	public string id { get { return data.iapItemId; } }
	/// <summary>
	/// Missing player data counts as not owned.
	/// </summary>
	public bool owned { get { if(ipd == null) return false; else return ipd.owned; } }

	public override string ToString ()
	{
		return string.Format ("{0}   owned: {1}   receipts: {2}", data.iapItemId, owned, ipd.receipts.Length);
	}

	public bool HasValidStoreData()
	{
		return GetProviderData() != null;
	}
}
