using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Maps child names to values. GetObject steps into an XMLNodeList value and treats any other value
/// as the end of the path.
/// </summary>
public class XMLNode : Hashtable {
	
	#region constructor
	
	public XMLNode() {
		
	}
	
	#endregion
	
	#region methods
	
	public XMLNodeList GetNodeList( string path ) {
        // take the path, split on ">" and iterate to the object level
        // return the object if it exists, else null
		return GetObject( path ) as XMLNodeList;
    }
    
    public XMLNode GetNode( string path ) {
		return GetObject( path ) as XMLNode;
    }
    
    public string GetValue( string path ) {
        // take the path, split on ">" and iterate to the object level
        // return the object if it exists, else null
        return GetObject( path ) as string;
    }
    
    /// <summary>
    /// Path segments are separated by '&gt;'. After a segment that names a list, the next segment
    /// is a numeric index into that list. For "a&gt;b&gt;0&gt;c", it looks up "a", then list "b",
    /// then that list's element 0, then "c" in that element. A missing key returns null. A
    /// non-numeric index throws FormatException, and an out-of-range index throws
    /// ArgumentOutOfRangeException. A path ending on a list name returns the whole list.
    /// </summary>
    public object GetObject( string path ) {
		string[] pathparts = path.Split( '>' );
        XMLNode node = this;
        XMLNodeList nodeList = null;
        bool hasList = false;
        for ( int i = 0; i < pathparts.Length; i++ ) {
            object x;

            if ( hasList ) {
            	// we're expecting an XMLNode at the next level
				x = node = nodeList[Convert.ToInt32( pathparts[i] )] as XMLNode;
				
                hasList = false;
            }
            else {
                x = node[ pathparts[i] ];
                if ( x is XMLNodeList ) {
                    nodeList = x as XMLNodeList;
                    hasList = true;
                }
                else {
                    // if we are not at the final part of path, signal truncated path
                    if ( i != pathparts.Length-1 ) {
                        // Rebuilds the consumed part of the path with a leading '>'; for "a>b>c"
                        // stopped at "b", this gives ">a>b".
                        string _p = string.Empty;
                        int ix = 0;
                        while ( ix <= i ) {
                            _p += ">"+ pathparts[ix];
                            ix++;
                        }
                        
                        Debug.Log( "xml path search truncated. Wanted: " + path + " got: " + _p );
                    }
                    return x;
                }
            }
        }

        if ( hasList ) return nodeList;
        else return node;
	}
	
	#endregion
}
