/*
 * Shows RSS headlines one at a time in a panel. When the feed reader has data at Awake, the panel
 * appears after initialDelay and Next advances every showTopicTime seconds. Stepping wraps at both
 * ends, and activating opens the link of the current item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewsUI : MonoBehaviour
{
	public UIPanelManager panelManager;
	public UIPanel mainPanel;
	public SpriteText label;
	public float initialDelay = 3.0f;
	public float showTopicTime = 5.0f;
	public int maxDescriptionLength = 82;

	private RSSFeedReader rss;
	private List<RSSFeedReader.FeedItem> feedItems;
	private int feedItemIdx;

	private void Awake()
	{
		rss = RSSFeedReader.instance;
		if ( rss != null && rss.HasData )
		{
			feedItems = rss.FeedItems;
			Invoke( "Show", initialDelay );
			InvokeRepeating( "Next", showTopicTime, showTopicTime );
		}
	}

	private void PopulateDescription( int index )
	{
		string description = feedItems[index].title;
		// Longer titles are cut to leave room for "...", so the result is exactly
		// maxDescriptionLength; with 82 that is 79 characters plus the dots.
		if ( description.Length > maxDescriptionLength )
		{
			description = description.Substring( 0, maxDescriptionLength - 3 );
			description += "...";
		}
		label.Text = description;
	}

	public void Show()
	{
		panelManager.BringIn( mainPanel );
		PopulateDescription( 0 );
	}

	public void Hide()
	{
		panelManager.BringIn( 0 );
	}

	private void OnPrevious()
	{
		feedItemIdx--;
		if ( feedItemIdx < 0 )
		{
			feedItemIdx = feedItems.Count - 1;
		}
		PopulateDescription( feedItemIdx );
	}

	private void Next()
	{
		feedItemIdx++;
		if ( feedItemIdx == feedItems.Count )
		{
			feedItemIdx = 0;
		}
		PopulateDescription( feedItemIdx );
	}

	private void OnNext()
	{
		Next();

		// restart the automatic rotation
		CancelInvoke( "Next" );
		InvokeRepeating( "Next", showTopicTime, showTopicTime );
	}

	private void OnActivate()
	{
		WebBrowser.OpenURL( feedItems[feedItemIdx].link );
	}
}
