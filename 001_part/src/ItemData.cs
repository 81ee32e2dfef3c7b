using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Loads the shop catalogue once in Awake and serves it through static lists, so every lookup
/// shares the same list instances.
/// </summary>
public class ItemData : MonoBehaviour {

	/// <summary>
	/// Static lists are never cleared, so a second Awake appends every catalogue entry again.
	/// </summary>
	private static List<ItemInfo> mJewelItemList = new List<ItemInfo>();
	private static List<ItemInfo> mCoinItemList = new List<ItemInfo>();
	private static List<ItemInfo> mHeartItemList = new List<ItemInfo> ();

	void Awake()
	{
		TextAsset asset = Resources.Load( "Pang_Item", typeof( TextAsset ) ) as TextAsset;
		XmlDocument doc = loadXml( asset );

		XmlNodeList rootList = doc.SelectNodes( "Data/Item" );
		foreach( XmlNode node in rootList )
		{
			// Enum.Parse throws on an unknown or missing type name, aborting the rest of the load.
			ShopType st = (ShopType)Enum.Parse( typeof( ShopType ) , node.Attributes[ "type" ].InnerText );

			ItemInfo its = new ItemInfo();
			its.Type = (PurchaseType)Enum.Parse( typeof( PurchaseType ) , node.SelectSingleNode( "ptype" ).InnerText );
			// Parsing uses the current culture, so a decimal comma locale can misread prices like
			// "0.99".
			its.Price = float.Parse( node.SelectSingleNode( "price" ).InnerText );
			its.Count = float.Parse( node.SelectSingleNode( "count" ).InnerText );
			its.Code = int.Parse( node.SelectSingleNode( "code" ).InnerText );
			its.ID = node.SelectSingleNode( "id" ).InnerText;
			switch( st )
			{
			case ShopType.JEWEL : mJewelItemList.Add( its ); break;
			case ShopType.COIN : mCoinItemList.Add( its ); break;
			case ShopType.HEART : mHeartItemList.Add( its ); break;
			}
		}
	}

	public static List<ItemInfo> GetItemInfo( ShopType type )
	{
		switch( type )
		{
		case ShopType.JEWEL : return mJewelItemList;
		case ShopType.COIN : return mCoinItemList;
		case ShopType.HEART : return mHeartItemList;
		}
		// Returns null for any shop type outside these three; callers must check.
		return null;
	}

	private XmlDocument loadXml( TextAsset xmlFile )
	{
		System.IO.MemoryStream ms = new System.IO.MemoryStream( xmlFile.bytes );
		XmlReader reader = XmlReader.Create( ms );
		
		XmlDocument doc = new XmlDocument();
		try 
		{					
			// A malformed file is only logged, leaving an empty document and therefore empty item
			// lists.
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
