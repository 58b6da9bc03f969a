/*
 * Plain data holders: AdList groups AdStruct slot records with container ids, and
 * IASAdvert.parseStruct reads each AdStruct's slotid, imgurl and adurl.
 */
using System.Collections.Generic;
public class AdList
{
	public AdList(){}
	public int id_advert{get;set;}
	public List<AdStruct> slots{get; set;}
	public List<int> containers{get;set;}
}

public class AdStruct
{
	public AdStruct(){}
	public string slotid{get;set;}
	public bool active{get;set;}
	public string adurl{get;set;}
	public string imgurl{get;set;}
	public string hd{get;set;}
	public float x{get;set;}
	public float y{get;set;}
	public int updatetime{get;set;}
}
