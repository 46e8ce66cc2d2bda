/*
 * Holds one level's state: its status, unlock cost, name array and progress count. Status,
 * progress and names can be changed after construction, while the cost is read-only. The names
 * array is kept as passed, so callers share it. The three-argument constructor starts progress at
 * zero.
 */
using UnityEngine;

public class LevelDataScript
{
	private LevelStatusEnum _levelStatus;
	private int _unlockCost;
	private string[] _names;
	private int _progress;

	public LevelDataScript(LevelStatusEnum levelStatus, int unlockCost, string[] names, int progress)
	{
		_levelStatus = levelStatus;
		_unlockCost = unlockCost;
		_names = names;
        _progress = progress;
	}

    public LevelDataScript(LevelStatusEnum levelStatus, int unlockCost, string[] names)
    {
        _levelStatus = levelStatus;
        _unlockCost = unlockCost;
        _names = names;
        _progress = 0;
    }

	public LevelStatusEnum LevelStatus
	{
		get { return _levelStatus; }
		set { _levelStatus = value; }
	}
	public int Progress
	{
		get { return _progress; }
		set { _progress = value; }
	}
	public int UnlockCost
	{
		get { return _unlockCost; }
	}
	public string[] Names
	{
		get { return _names; }
        set { _names = value; }
	}
}
