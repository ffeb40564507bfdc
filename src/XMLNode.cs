/*
 * Reads values from a nested Hashtable tree through a path string. Segments are separated by '>',
 * and a segment that follows a list is a numeric index into it. For example, "a>item>0>name" looks
 * up "a", then "item", takes element 0 of that list, then looks up "name". GetNode, GetNodeList
 * and GetValue cast the result with as, so a result of a different type comes back as null.
 */
using UnityEngine;
using System.Collections;
using System;

public class XMLNode: Hashtable
{
	public XMLNode()
	{
	}
	
	public XMLNodeList GetNodeList( string path)
	{
		return GetObject( path) as XMLNodeList;
	}
	public XMLNode GetNode( string path)
	{
		return GetObject( path) as XMLNode;
	}
	public string GetValue( string path)
	{
		return GetObject( path) as string;
	}
	
	private object GetObject( string path)
	{
		string[] nodes = path.Split(new char[] {'>'});
		XMLNode node = this;
		XMLNodeList list = null;
		bool next = false;
		
		foreach (string children in nodes)
    	{
			if(next)
			{
				node = (XMLNode) list[int.Parse( children)];
				next = false;
			}
			else
			{
				object o = node[children];
				if( o is ArrayList)
				{
					list = (XMLNodeList) o;
					next = true;
				}
				else if (o is XMLNode)
				{
					node = (XMLNode) o;
				}
				else
				{
					// Any other value (a string) ends the walk at once, even if path segments
					// remain.
					return o;
				}
			}
    	}
		
		// A path ending on a list segment returns the list itself, not an element.
		if(next)
		{
			return list;
		}
		return node;
	}
}
