/// <summary>
/// Base for an achievement's completion condition: subclasses override description, progress bar,
/// lifecycle and verification, and Activate forwards to the owning achievement.
/// </summary>
public class AchieveOption
{
	protected Achievement achieve;
	protected AchieveOption( Achievement achieve )
	{
		this.achieve = achieve;
	}

	public virtual string GetDesc()
	{
		return null;
	}

	public virtual void SetBar( UIFilledSprite bar, UILabel count )
	{
	}

	public virtual void Start()
	{
	}

	public virtual void OnDestroy()
	{
	}

	public virtual bool Verify()
	{
		return true;
	}

	public void Activate()
	{
		achieve.Activate();
	}
}
