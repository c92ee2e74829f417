/*
 * Downloads an RSS feed from url in a coroutine and parses every item element into a FeedItem,
 * keeping only title, link, description and pubDate. When the download succeeds it raises
 * OnRSSFeedReaderDataFetched, and when WWW reports an error it raises OnRSSFeedReaderError.
 * Callers run FetchFeed and read FeedItems once the success event fires. The static instance
 * property finds the reader placed in the scene the first time it is asked for.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

public class RSSFeedReader : MonoBehaviour
{
	public RSSFeedReader()
	{
	}

	[System.Serializable]
	public class FeedItem
	{
		public string title=string.Empty;				
		public string link=string.Empty;
		public string description=string.Empty;
		public string pubDate=string.Empty;
	}

	public delegate void RSSFeedReaderHandler(RSSFeedReader rssFeedReader);
	public static event RSSFeedReaderHandler OnRSSFeedReaderError;
	public static event RSSFeedReaderHandler OnRSSFeedReaderDataFetched;

	public string url;
	List<FeedItem> feedItems;

	private static RSSFeedReader _instance;
	public static RSSFeedReader instance{
		get{
			// Unity's bool check treats a destroyed object as false, so the scene is searched
			// again; the result is null if no reader exists.
			if (!_instance){
				_instance = FindObjectOfType(typeof(RSSFeedReader)) as RSSFeedReader;
			}
			return _instance;
		}
	}	
		
	public void FetchFeed()
	{
		StartCoroutine( _FetchFeed() );
	}
	
	IEnumerator _FetchFeed()
	{
		WWW www = new WWW( url );
		yield return www;
		
		// if there was no error
		if( www.error == null ) {
			// create a new feedItems list
			feedItems = new List<FeedItem>(16);
			
			// read the text as XML
			TextReader reader = new StringReader( www.text );
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while loading.
			doc.XmlResolver = null;
			doc.Load( reader );

			// iterate through all the item nodes
			XmlNodeList itemNodeList = doc.GetElementsByTagName("item");
			
			foreach( XmlNode itemNode in itemNodeList ) {
				FeedItem feedItem = new FeedItem();
				
				// Names are matched exactly and with case; other children are skipped, and missing
				// fields stay empty strings.
				foreach( XmlNode childNode in itemNode.ChildNodes ) {				
					if( childNode.Name == "title" ) {
						feedItem.title = childNode.InnerText;
					}
					else if( childNode.Name == "link" ) {
						feedItem.link = childNode.InnerText;
					}
					else if( childNode.Name == "description" ) {
						feedItem.description = childNode.InnerText;
					}					
					else if( childNode.Name == "pubDate" ) {
						feedItem.pubDate = childNode.InnerText;
					}
				}
				
				feedItems.Add( feedItem );
			}		
			
			reader.Close();
			
			// The events are static, so each handler receives the reader that raised them.
			if( OnRSSFeedReaderDataFetched != null ) OnRSSFeedReaderDataFetched( this );
		}
		else {
			if( OnRSSFeedReaderError != null ) OnRSSFeedReaderError( this );
		}
	}
	
	public bool HasData
	{
		get {
			// False before the first successful fetch and when the feed had no items.
			return feedItems != null && feedItems.Count > 0;
		}
	}
	
	public List<FeedItem> FeedItems
	{
		get {
			return feedItems;
		}
	}
}
