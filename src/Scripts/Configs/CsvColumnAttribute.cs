/*
 * Marks a property for CsvData binding, with an optional header rename and resource loading.
 */
using System;

[AttributeUsage(AttributeTargets.Property)]
public class CsvColumnAttribute : Attribute
{
	public CsvColumnAttribute()
	{
	}

	public string HeaderName { get; set; }
	public string PathPrefix { get; set; }
	public bool IsResource { get; set; }

}
