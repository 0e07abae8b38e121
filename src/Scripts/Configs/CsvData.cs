/*
 * Parses CSV text into typed rows. The first line gives the headers, and each later non-empty line
 * becomes a new T whose CsvColumn properties are set by header name through reflection, or loaded
 * from Resources when the attribute asks for it. The raw split cells are kept beside the objects,
 * so rows can be read by position, picked at random, or looked up by the value of a chosen id
 * column. ParseMatrix is a separate static path that turns a grid into a jagged array of one type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public class CsvData<T> where T : new()
{
	string[] _headers;
	List<string[]> _rows = new List<string[]>();
	List<T> _objects = new List<T>();
	/// <summary>
	/// Keys are the boxed values from the id column, so an int Id must be looked up with an int; a
	/// long or a string with the same digits won't match.
	/// </summary>
	Dictionary<object, T> _objectsById = new Dictionary<object, T>();

	public CsvData(string content, string idField = null)
	{
		string[] lines = Regex.Split(content, @"\r?\n");
		if (lines.Length == 0)
		{
			throw new System.Exception("Invalid CSV content:" + content);
		}

		_headers = SplitLine(lines[0]);

		Type objectType = typeof(T);

		Dictionary<string, CsvFieldProperty> fieldProperties = new Dictionary<string, CsvFieldProperty>();

		foreach (PropertyInfo propertyInfo in objectType.GetProperties())
		{
			object[] customAttributes = propertyInfo.GetCustomAttributes(typeof(CsvColumnAttribute), true);
			if (customAttributes.Length == 0)
			{
				continue;
			}

			CsvColumnAttribute attribute = customAttributes[0] as CsvColumnAttribute;

			// The key defaults to the property name, and a later property with the same key
			// replaces an earlier one.
			string key = (attribute.HeaderName != null) ? attribute.HeaderName : propertyInfo.Name;

			fieldProperties[key] = new CsvFieldProperty() { info = propertyInfo, attribute = attribute };
		}

		for (int lineNo = 1; lineNo < lines.Length; ++lineNo)
		{
			string line = lines[lineNo];
			if (line.Length == 0)
			{
				continue;
			}

			string[] cells = SplitLine(line);

			T obj = default(T) != null ? default(T) : new T();
			for (int cellIndex = 0; cellIndex < _headers.Length; ++cellIndex)
			{
				// A row shorter than the header leaves its remaining properties at their defaults,
				// and extra trailing cells are ignored.
				if (cellIndex >= cells.Length)
					break;

				string header = _headers[cellIndex];
				string cell = cells[cellIndex];

				if (fieldProperties.ContainsKey(header))
				{
					CsvFieldProperty p = fieldProperties[header];
					object value = null;

					// Empty cells are allowed only for reference-type properties; for int, float,
					// bool and the like, loading stops with the header, row and column.
					if (string.IsNullOrEmpty(cell) && p.info.PropertyType.IsValueType)
					{
						throw new UnityException(string.Format("Value type can't be null, header: {0}, row: {1}, column: {2}.", header, lineNo, cellIndex));
					}

					if (p.attribute.IsResource)
					{
						// An empty resource cell sets nothing and leaves the property null.
						if (cell.Length > 0)
						{
							if (!string.IsNullOrEmpty(p.attribute.PathPrefix))
							{
								cell = p.attribute.PathPrefix + cell;
							}

							value = Resources.Load(cell, p.info.PropertyType);
							if (value == null)
							{
								throw new UnityException("Can't load resource at: " + cell);
							}

						}
					}
					else
					{
						value = ConvertCell(cell, p.info.PropertyType);
					}

					if (value != null)
					{
						p.info.SetValue(obj, value, null);
					}

					// If a later row has the same id, it replaces the earlier entry.
					if (header == idField)
					{
						_objectsById[value] = obj;
					}
				}
				else
				{
					Debug.LogWarning(string.Format("Unmapped CSV header '{0}' for type {1}, row: {2}, column: {3}.", header, objectType, lineNo, cellIndex));
				}
			}

			_rows.Add(cells);
			_objects.Add(obj);
		}
	}

	private class CsvFieldProperty
	{
		public PropertyInfo info;
		public CsvColumnAttribute attribute;
	}

	public List<T> Objects { get { return _objects; } }

	/// <summary>
	/// Each match yields one field in the group val: quotes are stripped, surrounding whitespace is
	/// trimmed, inner spaces are kept and backslash escapes stay as written. For example, 1, "a,b"
	/// ,New York gives [1] [a,b] [New York], and a,,b keeps an empty middle field, but a trailing
	/// comma adds no field.
	/// </summary>
	static Regex CSV_LINE_SPLIT_REGEX = new Regex(@"
	# Match one value in valid CSV string.
	(?!\s*$)                                      # Don't match empty last value.
	\s*                                           # Strip whitespace before value.
	(?:                                           # Group for value alternatives.
	  '(?<val>[^'\\]*(?:\\[\S\s][^'\\]*)*)'       # Either $1: Single quoted string,
	| ""(?<val>[^""\\]*(?:\\[\S\s][^""\\]*)*)""   # or $2: Double quoted string,
	| (?<val>[^,'""\s\\]*(?:\s+[^,'""\s\\]+)*)    # or $3: Non-comma, non-quote stuff.
	)                                             # End group of value alternatives.
	\s*                                           # Strip whitespace after value.
	(?:,|$)                                       # Field ends on comma or EOS.
	", RegexOptions.Multiline | RegexOptions.ExplicitCapture |RegexOptions.IgnorePatternWhitespace );
	
    static string[] SplitLine(string line)
	{
        MatchCollection m= CSV_LINE_SPLIT_REGEX.Matches(line);
		string[] cells = new string[m.Count];
		for(int i=0; i<cells.Length; i++)
			cells[i] = m[i].Groups[1].Value;
		return cells;
	}

	/// <summary>
	/// Drops the first startY lines and the first startX columns, which by default are a header row
	/// and a label column, so the lines x,a,b and 0,1,2 give [[1,2]]. A line with nothing past
	/// startX, such as a blank one, leaves its row null.
	/// </summary>
	public static T[][] ParseMatrix(string content, int startX = 1, int startY = 1)
	{
		Type objectType = typeof(T);
		
		string[] lines = Regex.Split(content, @"\r?\n");
		if (lines.Length <= startY)
		{
			throw new System.Exception("Invalid CSV content:" + content);
		}
		T[][] df = new T[lines.Length - startY][];

		for (int lineNo = startY; lineNo < lines.Length; ++lineNo)
		{
			string line = lines[lineNo];			
			string[] cells = SplitLine(line);
			if(cells.Length <= startX)
				continue;
			T[] vs = new T[cells.Length - startX];
			for (int cellIndex = startX; cellIndex < cells.Length; ++cellIndex)
			{
				vs[cellIndex-startX]=(T)Convert.ChangeType(cells[cellIndex], objectType, CultureInfo.InvariantCulture);
			}
			df[lineNo-startY] = vs;
		}
		
		return df;
	}

	object ConvertCell(string cell, Type propertyType)
	{
		if (propertyType.IsEnum)
		{
			return System.Enum.Parse(propertyType, cell);
		}
		else if (propertyType.IsArray)
		{
			// SplitLine already splits on commas, so an array cell must be quoted to hold several
			// values: "1,2,3" becomes int[] {1,2,3}.
			string[] arrayStrs = cell.Split(',');
			Type elementType = propertyType.GetElementType();
			Array array = System.Array.CreateInstance(elementType, arrayStrs.Length);

			for (int i = 0; i < arrayStrs.Length; i++)
			{
				array.SetValue(ConvertCell(arrayStrs[i], elementType), i);
			}

			return array;
		}
		else
		{
			// Uses the invariant culture, so 0.5 parses the same under every device locale.
			return System.Convert.ChangeType(cell, propertyType, CultureInfo.InvariantCulture);
		}
	}

	public T this[int index]
	{
		get { return _objects[index]; }
	}

	/// <summary>
	/// Logs an error and returns default (null for classes) when the id is missing, which includes
	/// every call on a table built without an id field.
	/// </summary>
	public T GetObject(object id)
	{
		if (_objectsById.ContainsKey(id))
		{
			return _objectsById[id];
		}
		else
		{
			Debug.LogError(this.GetType() + "Data is not exist!!! id:" + id);
			return default(T);
		}
	}

    public string[] GetRow(int index)
    {
        return _rows[index];
    }
    
    /// <summary>
    /// x is the column and y the data row, counting from 0 after the header and skipping blank
    /// lines.
    /// </summary>
    public string GetCell(int x,int y) {
        return _rows[y][x];
        
    }

	public int Length
	{
		get { return _objects.Count; }
	}

	public T RandomObject()
	{
		// The integer Range excludes its maximum, giving 0 to Length-1, so at least one row is
		// needed.
		return this[UnityEngine.Random.Range(0, Length)];
	}
}
