/*
 * Runtime achievement built from one parsed XML entry; the constructor creates its condition and
 * actions, and creates rewards only when they are not already claimed. Claimed state comes from
 * recipe unlock status when any reward is a recipe, and otherwise from a per-character pref keyed
 * by title. Activate unlocks the achievement with the platform handler and announces completion
 * once the condition verifies. ActivateRewards later grants the rewards, lowers the manager's
 * pending count and saves the claim.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class Achievement
{
	public string title;
	public bool rewardClaimed;
	
	private AchieveOption option;
	private List<AchieveAction> actions;
	private List<AchieveReward> rewards;
	
	public Achievement(AchieveXml.Achievement achieveXml)
	{
		title = achieveXml.title;
		
		AchieveXml.Option opt = achieveXml.option;
		if (opt != null)
		{
			AchieveOption option = opt.Create(this);
			if (option != null)
				this.option = option;
			else
				Debug.LogWarning("ACHIEVEMENT: Invalid option type");
		}
		else
			Debug.LogWarning("ACHIEVEMENT: " + title + " has no option");
		
		if(achieveXml.actions != null)
		{
			actions = new List<AchieveAction>();
			foreach (AchieveXml.Action achieveActionXml in achieveXml.actions)
				actions.Add(achieveActionXml.Create());
		}
		
		bool hasRecipe = false;
		if(achieveXml.rewards != null)
		{
			foreach(AchieveXml.Reward reward in achieveXml.rewards)
			{
				if(!string.IsNullOrEmpty(reward.recipe))
				{
					hasRecipe = true;
					// With several recipe rewards, any one that is already unlocked marks the
					// whole achievement claimed.
					rewardClaimed |= RecipeManager.IsUnlocked(reward.recipe);
				}
			}
		}
		
		// The pref is skipped whenever a recipe reward exists, so recipe achievements depend only
		// on unlock state.
		if(!hasRecipe)
			rewardClaimed |= CharPrefs.Current().GetInt("Achieve: " + title, 0) != 0;
		
		// Claimed achievements keep rewards null, so CreateRewards draws nothing and VerifyRewards
		// returns false.
		if(!rewardClaimed && achieveXml.rewards != null)
		{
			rewards = new List<AchieveReward>();
			foreach (AchieveXml.Reward achieveRewardXml in achieveXml.rewards)
			{
				AchieveReward reward = achieveRewardXml.Create();
				if(reward != null)
					rewards.Add(reward);
				else
					Debug.LogWarning("ACHIEVEMENT: Invalid reward type");
			}
		}
	}
	
	public string GetTitle()
	{
		return T.Achievements(title);
	}
	
	/// <summary>
	/// These forwarders need option, which stays null when the XML entry had no usable condition.
	/// </summary>
	public string GetDesc()
	{
		return option.GetDesc();
	}
	
	public void SetBar(UIFilledSprite bar, UILabel count)
	{
		option.SetBar(bar, count);
	}
	
	public void Start()
	{
		option.Start();
	}
	
	public void OnDestroy()
	{
		option.OnDestroy();
		
		if(actions != null)
		{
			foreach (AchieveAction action in actions)
				action.OnDestroy();
		}
		
		if(rewards != null)
		{
			foreach (AchieveReward reward in rewards)
				reward.OnDestroy();
		}
	}
	
	public bool Verify()
	{
		return option.Verify();
	}
	
	public void Activate()
	{
		AchievementManager m = AchievementManager.instance;
		
		bool verified = Verify();
		// The platform unlock does not depend on rewardClaimed; the handler's own check keeps it
		// from repeating.
		if(verified)
		{
			IAchievementHandler handler = m.handler;
			if(handler != null && !handler.IsAchievementUnlocked(this))
			{
				handler.UnlockAchievement(this);
				handler.Save();
			}
		}
		
		// Runs on every verified call while unclaimed; complete counts these calls and
		// ActivateRewards takes one back.
		if(!rewardClaimed && verified)
		{
			if(actions != null)
			{
				foreach (AchieveAction action in actions)
					action.Activate();
			}
			
			Notify.Notification(T.Achievements("[00FF00]Achievement Complete!\n{0}[-]", GetTitle()), Color.white, 2f);
			
			m.complete++;
			m.SetCount();
			m.attention.enabled = true;
		}
	}
	
	public void CreateRewards(Transform parent)
	{
		if(rewards != null)
		{
			foreach(AchieveReward reward in rewards)
				reward.CreateDrawable(parent);
		}
	}
	
	public bool VerifyRewards()
	{
		// A claimed achievement starts false; an unclaimed one with no rewards list verifies true.
		// The && stops calling Verify after the first failure.
		bool verified = !rewardClaimed;
		
		if(verified && rewards != null)
		{
			foreach(AchieveReward reward in rewards)
				verified = verified && reward.Verify();
		}
		
		return verified;
	}
	
	public bool ActivateRewards()
	{
		if(Verify() && VerifyRewards())
		{
			if(rewards != null)
			{
				foreach(AchieveReward reward in rewards)
					reward.Activate();
			}
			
			AchievementManager m = AchievementManager.instance;
			m.complete--;
			m.SetCount();
			
			rewardClaimed = true;
			
			if(!NGUITools.mute)
				GameObject.FindWithTag("PurchaseSounds").audio.Play();
			
			CharPrefs.Current().SetInt("Achieve: " + title, 1);
			CharPrefs.Current().Save();
		}
		
		// Returns the claim state rather than whether anything was granted, so an already claimed
		// achievement returns true without granting.
		return rewardClaimed;
	}
	public enum Category : byte
	{
		Player,
		Creative,
		Combat,
		Hide
	};
}
