/*
 * Gift pack definition from the Gift table, keyed by Id in DataManager. It holds up to five gift
 * slots of type, amount and text, along with display texts, a gem price, a money price and a BuyID
 * column.
 */
using UnityEngine;

public class GiftData
{
	public GiftData()
	{}

	[CsvColumn]
	public int Id {get;set;}
	[CsvColumn]
	public int Type {get;set;}
	[CsvColumn]
	public string Name {get;set;}
    [CsvColumn]
    public string TalkingDataID {get;set;}
	
	[CsvColumn]
	public int Gift1Type {get;set;}
	[CsvColumn]
	public int Gift1Amount {get;set;}
	[CsvColumn]
	public int Gift1ExtraData {get;set;}
	[CsvColumn]
	public string Gift1Text {get;set;}

	[CsvColumn]
	public int Gift2Type {get;set;}
	[CsvColumn]
	public int Gift2Amount {get;set;}
	[CsvColumn]
	public int Gift2ExtraData {get;set;}
	[CsvColumn]
	public string Gift2Text {get;set;}
	
	/// <summary>
	/// Slots 3 to 5 have no ExtraData column, unlike slots 1 and 2.
	/// </summary>
	[CsvColumn]
	public int Gift3Type {get;set;}
	[CsvColumn]
	public int Gift3Amount {get;set;}
	[CsvColumn]
	public string Gift3Text {get;set;}
	
	[CsvColumn]
	public int Gift4Type {get;set;}
	[CsvColumn]
	public int Gift4Amount {get;set;}
	[CsvColumn]
	public string Gift4Text {get;set;}
	
	[CsvColumn]
	public int Gift5Type {get;set;}
	[CsvColumn]
	public int Gift5Amount {get;set;}
	[CsvColumn]
	public string Gift5Text {get;set;}
	
	/// <summary>
	/// CsvData binds each property by header name, so the order of declarations doesn't matter and
	/// Text2 can follow Text4.
	/// </summary>
	[CsvColumn]
	public string Text1 {get;set;}
	
	[CsvColumn]
	public string Text3 {get;set;}
	[CsvColumn]
	public string Text4 {get;set;}
	
	[CsvColumn]
	public string Text2 {get;set;}
	[CsvColumn]
	public int PriceGem {get;set;}
	[CsvColumn]
	public float Pricemoney {get;set;}

	[CsvColumn]
	public int BuyID {get;set;}
}
