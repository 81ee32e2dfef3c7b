/*
 * Loads the shop catalogue from the Pang_Item XML resource when the component wakes, and sorts
 * each Item entry into one of three static lists by its type attribute. GetItemInfo then hands
 * those lists to callers without needing an instance. Every ItemData shares the lists, which any
 * ItemData refreshes when it wakes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class ItemData : MonoBehaviour {

	/// <summary>
	/// Each Awake clears the static lists before it loads, so a second Awake keeps one entry an item.
	/// </summary>
	private static List<ItemInfo> mJewelItemList = new List<ItemInfo>();
	private static List<ItemInfo> mCoinItemList = new List<ItemInfo>();
	private static List<ItemInfo> mHeartItemList = new List<ItemInfo> ();

	void Awake()
	{
		TextAsset asset = Resources.Load( "Pang_Item", typeof( TextAsset ) ) as TextAsset;
		XmlDocument doc = loadXml( asset );
		mJewelItemList.Clear();
		mCoinItemList.Clear();
		mHeartItemList.Clear();

		// Each Data/Item element yields one ItemInfo. Its ptype, price, count, code and id
		// children must all exist, since SelectSingleNode gives null for a missing one and reading
		// InnerText then fails.
		XmlNodeList rootList = doc.SelectNodes( "Data/Item" );
		foreach( XmlNode node in rootList )
		{
			ShopType st = (ShopType)Enum.Parse( typeof( ShopType ) , node.Attributes[ "type" ].InnerText );

			ItemInfo its = new ItemInfo();
			its.Type = (PurchaseType)Enum.Parse( typeof( PurchaseType ) , node.SelectSingleNode( "ptype" ).InnerText );
			// The catalogue writes a decimal point, so it is read the same in every locale.
			its.Price = float.Parse( node.SelectSingleNode( "price" ).InnerText, System.Globalization.CultureInfo.InvariantCulture );
			its.Count = float.Parse( node.SelectSingleNode( "count" ).InnerText, System.Globalization.CultureInfo.InvariantCulture );
			its.Code = int.Parse( node.SelectSingleNode( "code" ).InnerText );
			its.ID = node.SelectSingleNode( "id" ).InnerText;
			// A ShopType other than these three is parsed but added to no list.
			switch( st )
			{
			case ShopType.JEWEL : mJewelItemList.Add( its ); break;
			case ShopType.COIN : mCoinItemList.Add( its ); break;
			case ShopType.HEART : mHeartItemList.Add( its ); break;
			}
		}
	}

	/// <summary>
	/// Returns the stored list itself, so a later Awake's Clear also empties a list a caller still
	/// holds; any other type gives null.
	/// </summary>
	public static List<ItemInfo> GetItemInfo( ShopType type )
	{
		switch( type )
		{
		case ShopType.JEWEL : return mJewelItemList;
		case ShopType.COIN : return mCoinItemList;
		case ShopType.HEART : return mHeartItemList;
		}
		return null;
	}

	private XmlDocument loadXml( TextAsset xmlFile )
	{
		System.IO.MemoryStream ms = new System.IO.MemoryStream( xmlFile.bytes );
		XmlReader reader = XmlReader.Create( ms );
		
		XmlDocument doc = new XmlDocument();
		// A parse failure is only logged, and the document is returned regardless.
		try 
		{					
			doc.Load( reader );
		}catch( Exception e ) 
		{
			Debug.Log( "Error loading " + xmlFile.name + ":\n" + e );
		}finally
		{
		}
		
		return doc;
	}
}
