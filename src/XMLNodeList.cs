/*
 * Stack-style helpers over an ArrayList of XMLNode items. Pop takes the last element, so it throws
 * on an empty list.
 */
using UnityEngine;
using System.Collections;

public class XMLNodeList : ArrayList {
	public XMLNodeList() {
	}
	
	public XMLNode Pop()
	{
		XMLNode node = null;

		node = (XMLNode) this [this.Count - 1];
		this.Remove (node);
		
		return node;
	}

	public int Push(XMLNode item)
	{
		this.Add( item);
		// Returns the new count, not the index of the added item.
		return this.Count;
	}
}

/* End XMLNodeList */
