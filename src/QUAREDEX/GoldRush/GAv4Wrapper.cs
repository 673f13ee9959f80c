/*
 * Turns game and UI actions into Google Analytics event hits and sends them, along with screen
 * views, at a throttled pace. Parse maps an EventType to a subclass whose constructor fixes the
 * category, action and label. SendGAEvent queues the result and SendGAScreen queues a screen name.
 * Update then sends one queued item at a time. Both queues share previousSendTime, so events go
 * first and a screen only goes out when the event queue is empty at a send moment.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GABaseEvent
{
	public enum EventCategory
	{
		game_event,
		ui_action
	}
	public enum EventAction
	{
		level_complete,
		rank_up,
		button_press
	}
	public enum EventType
	{
		LevelComplete,
		RankUp,
		Play,
		Pause,
		BonusLevel,
		Settings,
		Competition,
		WinterMove,
		WinterReturn
	}
	
	public EventCategory eventCategory;
	public EventAction eventAction;
	public long eventValue;
	public string eventLabel;
	
	/// <summary>
	/// Only LevelComplete uses eventValue, and only BonusLevel and RankUp use eventLabel. An
	/// EventType value with no case gives null.
	/// </summary>
	public static GABaseEvent Parse(EventType type, long eventValue = 0, string eventLabel = "")
	{
		switch(type)
		{
		case EventType.BonusLevel:
			return new GABonusLevel(eventLabel);
		case EventType.Competition:
			return new GACompetitionEntry();
		case EventType.LevelComplete:
			return new GALevelComplete(eventValue);
		case EventType.Pause:
			return new GAPause();
		case EventType.Play:
			return new GAPlay();
		case EventType.RankUp:
			return new GARankUp(eventLabel);
		case EventType.Settings:
			return new GASettings();
		case EventType.WinterMove:
			return new GAWinterMove();
		case EventType.WinterReturn:
			return new GAWinterReturn();
		}
		
		return null;
	}
	
	/// <summary>
	/// Enum names become the sent strings, for example category game_event with action
	/// level_complete. An empty label or a zero value is left off the hit, so a level-complete with
	/// value 0 carries neither.
	/// </summary>
	public EventHitBuilder ToGAEvent()
	{
		EventHitBuilder ehb = new EventHitBuilder();
		
		ehb.SetEventAction(eventAction.ToString());
		ehb.SetEventCategory(eventCategory.ToString());
		
		if(!string.IsNullOrEmpty(eventLabel))
			ehb.SetEventLabel(eventLabel);
		if(eventValue != 0)
			ehb.SetEventValue(eventValue);
		
		return ehb;
	}
}

public class GALevelComplete : GABaseEvent
{
	public GALevelComplete(long eventValue)
	{
		eventCategory = EventCategory.game_event;
		eventAction = EventAction.level_complete;
		this.eventValue = eventValue;
		eventLabel = string.Empty;
	}
}

public class GARankUp : GABaseEvent
{
	public GARankUp(string eventLable)
	{
		eventCategory = EventCategory.game_event;
		eventAction = EventAction.rank_up;
		eventLabel = eventLable;
	}
}

public class GAPlay : GABaseEvent
{
	public GAPlay()
	{
		eventCategory = EventCategory.ui_action;
		eventAction = EventAction.button_press;
		eventLabel = "play";
	}
}

public class GAPause : GABaseEvent
{
	public GAPause()
	{
		eventCategory = EventCategory.ui_action;
		eventAction = EventAction.button_press;
		eventLabel = "pause";
	}
}

public class GABonusLevel : GABaseEvent
{
	public GABonusLevel(string bonusCode)
	{
		eventCategory = EventCategory.ui_action;
		eventAction = EventAction.button_press;
		eventLabel = bonusCode;
	}
}

public class GASettings : GABaseEvent
{
	public GASettings()
	{
		eventCategory = EventCategory.ui_action;
		eventAction = EventAction.button_press;
		eventLabel = "settings";
	}
}

public class GACompetitionEntry : GABaseEvent
{
	public GACompetitionEntry()
	{
		eventCategory = EventCategory.ui_action;
		eventAction = EventAction.button_press;
		eventLabel = "competition";
	}
}

public class GAWinterMove : GABaseEvent
{
	public GAWinterMove()
	{
		eventCategory = EventCategory.ui_action;
		eventAction = EventAction.button_press;
		eventLabel = "winter_move";
	}
}

public class GAWinterReturn : GABaseEvent
{
	public GAWinterReturn()
	{
		eventCategory = EventCategory.ui_action;
		eventAction = EventAction.button_press;
		eventLabel = "winter_return";
	}
}

namespace QUAREDEX.GoldRush
{
	public class GAv4Wrapper : SingletonMonoBehaviour<GAv4Wrapper>
	{
		[SerializeField]
		private GoogleAnalyticsV4 analytics;
		
		/// <summary>
		/// Starts at DateTime's default minimum, so the first queued item is sent on the first
		/// Update.
		/// </summary>
		private DateTime previousSendTime;
		private Queue<GABaseEvent> baseEvents = new Queue<GABaseEvent>();
		private Queue<string> screenEvents = new Queue<string>();
		
		public void SendGAEvent(GABaseEvent.EventType type, long eventValue = 0, string eventLabel = "")
		{
			GABaseEvent ge = GABaseEvent.Parse(type, eventValue, eventLabel);
			// A null from Parse is dropped here, so unmapped types are silently ignored.
			if(ge != null)
				baseEvents.Enqueue(ge);
		}
		
		public void SendGAScreen(EventScreen eventScreen)
		{
			screenEvents.Enqueue(eventScreen.ToString());
		}
		
		private void Update()
		{
			if(baseEvents.Count > 0)
			{
				// Needs more than two seconds since the last send of either kind.
				if((DateTime.Now - previousSendTime).TotalSeconds > 2)
				{
					analytics.LogEvent(baseEvents.Dequeue().ToGAEvent());
					previousSendTime = DateTime.Now;
				}
			}
			if(screenEvents.Count > 0)
			{
				// If an event was sent above, previousSendTime was just reset and this check fails
				// in the same frame. This gives events priority over screens and lets at most one
				// item leave per call.
				if((DateTime.Now - previousSendTime).TotalSeconds > 2)
				{
					analytics.LogScreen(screenEvents.Dequeue());
					previousSendTime = DateTime.Now;
				}
			}
		}
	}
}
