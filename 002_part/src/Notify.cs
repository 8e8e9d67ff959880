using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Blocksters.MathLib;

/// <summary>
/// Shows toast notifications one at a time from a static queue sorted by due time. Notification
/// queues a message for the current time and DelayedNotification for a later one. The
/// CheckDelayedNotify loop polls the queue and hands each due message to TriggerNotify, which plays
/// the tween controller in, waits out the message duration, then plays it again. The static obj is
/// the object of the last Notify to start, and its component shows every message.
/// </summary>
public class Notify : MonoBehaviour
{
	public UILabel lable;
	public UIButtonTween controller;
	public TweenColor colorTween;
	public TweenPosition positionTween;
	public float notifyDelay = 0.5f;
	public float notifyUppearsDuration = 0.5f;
	
	public sealed class DelayedMessage
	{
		public string text;
		public Color color;
		public float duration;
		
		public DelayedMessage (string text, Color color, float duration)
		{
			this.text = text;
			this.color = color;
			this.duration = duration;
		}
		
		/// <summary>
		/// Declared without override, so it hides rather than replaces object.ToString.
		/// </summary>
		public string ToString()
		{
			return "text: "+text+"; duration: "+duration;
		}
	}
	
	/// <summary>
	/// Sends at most one notification per five seconds for each instance, so repeated Send calls
	/// from a per-frame path do not flood the queue.
	/// </summary>
	public sealed class TimedMessage
	{
		private float nextAttempt;
		private string text;
		private Color color;
		private float duration;
		
		public TimedMessage (string text, Color color, float duration = 2)
		{
			this.text = text;
			this.color = color;
			this.duration = duration;
		}

		private static float attemptDuration = 5;
		public void Send ()
		{
			// nextAttempt starts at 0, so the first Send goes out at once.
			if (Time.time > nextAttempt)
			{
				nextAttempt = Time.time + attemptDuration;
				Notify.Notification (text, color, duration);
			}
		}
	}
	
	/// <summary>
	/// The comparer passed in lets several messages share one timestamp.
	/// </summary>
	public static SortedList<DateTime, DelayedMessage> message = new SortedList<DateTime, DelayedMessage>(new Helper.DuplicateKeyComparer<DateTime>());
	
	public static GameObject obj;
	private bool playing;
	
	public bool CanPlay {
		get {
			return !this.playing;
		}
	}
	
	public static Vector3i location;
	
	public void Start()
	{
        obj = this.gameObject;
        StartCoroutine(CheckDelayedNotify ());
	}
	
	public static DelayedMessage DelayedNotification (DateTime date, string text, Color color, float duration = 2.0f)
	{
        DelayedMessage msg = new DelayedMessage(text, color, duration);
		message.Add(date, msg);
        return msg;
	}
	
	public static bool RemoveDelayedNotification (DateTime date)
	{
		return message.Remove(date);
	}
	
	public static void RemoveDelayedNotification (Notify.DelayedMessage msg)
	{
		// Looks the message up by value, so a date does not have to be kept.
		int index = message.IndexOfValue(msg);
		if (index >= 0 && index < message.Count) {
			message.RemoveAt (index);
		}
	}
	
	public static DelayedMessage Notification (string text, Color color, float duration = 2.0f)
	{
		return DelayedNotification(DateTime.Now, text, color, duration);
	}
	
	public IEnumerator TriggerNotify (string text, Color color, float duration)
	{
		// A call made while another toast plays is ignored, not queued; the queue loop avoids this
		// by checking CanPlay first.
		if (!this.playing)
		{
			this.playing = true;
			this.colorTween.duration = this.notifyUppearsDuration;
			this.colorTween.to = color;
			this.positionTween.duration = this.notifyUppearsDuration;
			this.lable.text = text;
			// On the way in, position moves at once and colour follows after notifyDelay; the
			// delays are swapped for the second trigger, so colour goes first on the way out.
			this.positionTween.delay = 0.0f;
			this.colorTween.delay = this.notifyDelay;
			yield return new WaitForEndOfFrame();
			this.controller.OnClick();
			Debug.Log("NOTIFY: "+text);
			yield return new WaitForSeconds(duration);
			this.positionTween.delay = this.notifyDelay;
			this.colorTween.delay = 0.0f;
			yield return new WaitForEndOfFrame();
			this.controller.OnClick ();
			// playing stays true until the outgoing tween has had notifyDelay to run.
			yield return new WaitForSeconds(notifyDelay);
			this.playing = false;
			
		}
	}
	
	IEnumerator CheckDelayedNotify()
	{
		while (enabled)
		{
			if (this.CanPlay && message.Count > 0)
			{
				DateTime time = message.Keys[0];
				// Messages due in the future stay at the head and block nothing but themselves,
				// since only index 0 is checked.
				if (time < System.DateTime.Now)
				{
					DelayedMessage msg = message.Values[0];
					
					Notify notify = Notify.obj.GetComponent<Notify> ();
					if (notify != null) {
						notify.StartCoroutine(notify.TriggerNotify (msg.text, msg.color, msg.duration));
					}
					message.RemoveAt(0);
					// Together with the 0.1 s poll, there is at least about one second between
					// shown messages.
					yield return new WaitForSeconds(0.9f);
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}
