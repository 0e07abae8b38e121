/*
 * One purchasable pack from the buy table, filled by CsvData through its tagged properties.
 * DataManager.GetBuyDataByID picks a row by Id together with MobileType.
 */
using UnityEngine;

public class BuyData
{
	public BuyData()
	{
	}

	[CsvColumn]
	public int Id { get; set; }
	/// <summary>
	/// Rows with the same Id can sit side by side for different MobileType values, and the lookup
	/// returns the first row matching both.
	/// </summary>
	[CsvColumn]
	public int MobileType { get; set; }
	[CsvColumn]
	public string ShowName { get; set; }
	[CsvColumn]
	public string Name1 { get; set; }
	[CsvColumn]
	public string Name2 { get; set; }
	[CsvColumn]
	public int Gold { get; set; }
	[CsvColumn]
	public int Gem { get; set; }
	[CsvColumn]
	public int Gold360More { get; set; }
	[CsvColumn]
	public int Gem360More { get; set; }
	[CsvColumn]
	public float Price { get; set; }
	[CsvColumn]
	public float Original_Price { get; set; }
	[CsvColumn]
	public int OffSet { get; set; }
	[CsvColumn]
	public string ShowTip { get; set; }
	[CsvColumn]
	public string PayCode { get; set; }

	/// <summary>
	/// Prints every column on one line for logging.
	/// </summary>
	public override string ToString ()
	{
		return string.Format ("[BuyData: Id={0}, MobileType={1}, ShowName={2}, Name1={3}, Name2={4}, Gold={5}, Gem={6}, Gold360More={7}, Gem360More={8}, Price={9}, Original_Price={10}, OffSet={11}, ShowTip={12}, PayCode={13}]", Id, MobileType, ShowName, Name1, Name2, Gold, Gem, Gold360More, Gem360More, Price, Original_Price, OffSet, ShowTip, PayCode);
	}


};
