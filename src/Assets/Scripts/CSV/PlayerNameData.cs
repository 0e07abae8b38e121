using UnityEngine;
using System;

public class PlayerNameData
{
	public PlayerNameData()
	{
	}

    /// <summary>
    /// 0 -> loot name list full name prefix; 1-> full name suffix; 2-> assemble name. 
    /// </summary>
    [CsvColumn]
    public int	Type{ get; set; }

    /// <summary>
    /// One name piece. Type says which list it belongs to.
    /// </summary>
    [CsvColumn]
    public string Name { get; set; }
}
