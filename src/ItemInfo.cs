using UnityEngine;

/// <summary>
/// One shop catalogue entry from Pang_Item.xml.
/// </summary>
public class ItemInfo
{
	public PurchaseType Type { get; set; }
	public float Price { get; set; }
	public float Count { get; set; }
	public int Code { get; set; }
	public string ID { get; set; }
}
