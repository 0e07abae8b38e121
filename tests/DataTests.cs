/*
 * Tests the CSV table loader and checks that table numbers are parsed the same way whatever the
 * device culture is.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void CsvDataReadsCellsByHeader()
	{
		// Columns map to fields by header name, and the Unknown column is ignored. The blank line
		// adds no row, so Length is 2. The quoted "2" still parses into the int Type. The second
		// argument names the key column that GetObject looks up, and a missing key such as 9
		// returns null.
		var data = new CsvData<SlotData>("Id,Type,Probability,Unknown\n7,1,0.5,x\n\n8,\"2\",1", "Id");
		Assert.Equal(2, data.Length);
		Assert.Equal(0.5f, data.GetObject(7).Probability);
		Assert.Equal(2, data.GetObject(8).Type);
		Assert.Null(data.GetObject(9));
		Assert.Contains(data.RandomObject(), data.Objects);

		// A quoted cell can hold the delimiter, and an empty last cell leaves the string field
		// null.
		var guide = new CsvData<GuideData>("Id,SimInput,Text\n1,\"Horizontal,Vertical\",");
		Assert.Equal("Horizontal,Vertical", guide[0].SimInput);
		Assert.Null(guide[0].Text);

		// A cell whose field cannot parse it throws: an empty int cell throws UnityException, and
		// "yes" throws FormatException.
		Assert.Throws<UnityException>(() => new CsvData<SlotData>("Id,Type,Amount\n2,,3"));
		Assert.Throws<FormatException>(() => new CsvData<EndSlotData>("Id,IsGeneral\n1,yes"));
	}

	// a device whose culture writes a decimal comma reads the tables' decimal points as they are
	[Fact]
	public void TablesKeepTheirDecimalsUnderACommaCulture()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The finally block restores the culture, so later tests run under the culture they
		// started with.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Hero hero = Fresh.Battle(1);
			Assert.Equal(new[] { 3f, 4.5f, 3f }, BattleScene.Instance.GetComponents<CharacterSpawner>().Select(s => s.data.MaxInterval));
			Assert.Equal(new[] { 1.5f, 2f }, hero.SkillHitDamage);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}
