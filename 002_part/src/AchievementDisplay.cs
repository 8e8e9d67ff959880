/*
 * Shows one achievement's title, description, progress bar and rewards. The achieve property must
 * be assigned before Start runs, because Start reads it to build either the reward list or the
 * completed state.
 */
using UnityEngine;
public class AchievementDisplay : MonoBehaviour
{
	public UILabel title;
	public UILabel desc;
	public UILabel rewardLabel;
	public UITable rewardTable;
	public UIFilledSprite bar;
	public UILabel count;

	Achievement _achieve;
	public Achievement achieve
	{
		get
		{
			return _achieve;
		}
		// Assigning the property fills the title and description labels right away.
		set
		{
			_achieve = value;
			title.text = _achieve.GetTitle();
			desc.text = _achieve.GetDesc();
		}
	}

	public UIAutoButtonKey rewardButton;

	void Start()
	{
		if (!_achieve.rewardClaimed)
		{
			rewardLabel.text = T.UI("You will receive:");
			_achieve.CreateRewards( rewardTable.transform );
			rewardTable.Reposition();
		}
		else
		{
			Complete();
		}
		_achieve.SetBar( bar, count );
		Component.Destroy( GetComponent<UIPanel>() );
	}

	void ClaimReward()
	{
		// The display switches to the completed state only if the rewards were actually granted. A
		// failed item reward leaves the reward list visible.
		if (_achieve.ActivateRewards())
		{
			Complete();
		}
	}

	void Complete()
	{
		rewardTable.gameObject.SetActive( false );
		rewardLabel.text = T.UI("Complete");
	}
}
