/*
 * Serializable holder that pairs a ScreenID with a list of slot ID strings; SlotIDs starts as an
 * empty list, not null.
 */
using System;
using System.Collections.Generic;

[SerializableAttribute]
public class IAS_Grouping {
	public int ScreenID { get; set; }
	private List<string> _SlotIDs = new List<string>();
	public List<string> SlotIDs { get { return _SlotIDs; } set { _SlotIDs = value; } }

}
