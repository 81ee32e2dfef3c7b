using UnityEngine;

// Placeholder until its own issue: cash purchases through the store billing.
public class PurchaseManager : Singleton<PurchaseManager>
{
	public void consume(string _id)
	{
	}

	public void purchase(string _id)
	{
	}
}
