using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// Serializable lets Unity serialize each box's public fields.
/// </summary>
[System.Serializable]
public class BoxData
{
	public EquipData Data;
	
	public bool isOpened;
	public RwdDetail Detail;
	public BoxData()
	{
	}
}

/// <summary>
/// Holds fields only, and lacks the Serializable attribute that BoxData has.
/// </summary>
public class ArtifactDB
{
    public string Name;
    public string IconName;
    
    public int    Rate;
    public int    NoAdRate;
    public int    Sec;

    public float  Param1;
    public int    Param2;

    public string Desc;

    public ArtifactDB()
    {}
}
