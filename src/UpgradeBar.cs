/*
 * Serializable controller for one upgrade stat bar. Initialise finds the fill pips with their
 * fade-out children and the icons with their splashes by fixed names, reads the stored level and
 * fill for the given Neuron, and draws them. Raising fillLevel animates the pip being filled, and
 * Flash plays the full-bar animation. Callers poll TransitionFinished to learn when either
 * animation ends. UpdateData writes both values back to PlayerDataFacade.
 */
using UnityEngine;
using System;
using DeepThought;

[System.Serializable]
public class UpgradeBar
{
    public GUIEd_Object bar;

	GUIObject[] _fills;
	GUIObject[] _fillFadeOuts;
	GUIEd_Object _fillUpAnim;
	
	GUIObject[] _icons;
	GUIObject[] _iconSplashes;

	int _fillLevel;

	int _upgradeLevel;
	
	DeepThought.Neuron _data;

	/// <summary>
	/// Kept false while Initialise assigns the stored values so they redraw without animation; set
	/// true at the end.
	/// </summary>
	bool _animate;

	GUIObject _currentAnimationObject;

	enum AnimationType
	{
		None,
		GradeIncreaseAnimation,
		UpgradeIncreaseAnimation,
		FlashAnimation
	};
	AnimationType _animType;

    public int numLevels
    {
        get { return _icons.Length; }
    }

    public int numGrades
    {
        get { return _fills.Length; }
    }

	public void Initialise(PlayerDataFacade playerData, DeepThought.Neuron data)
	{
		_data = data;

		// Fixed at GRADES_PER_LEVEL (5) fills and MAX_UPGRADE_LEVEL (3) icons; the scene must
		// contain Fill0..Fill4 and icon0..icon2 or errors are logged and later calls fail on null
		// entries.
		_fills = new GUIObject[PlayerDataFacade.GRADES_PER_LEVEL];
		_fillFadeOuts = new GUIObject[PlayerDataFacade.GRADES_PER_LEVEL];
		for(int i = 0; i < PlayerDataFacade.GRADES_PER_LEVEL; ++i)
		{
			string fillName = string.Format("RankBar/Fill{0}", i);
			_fills[i] = bar._object.getNeuron(fillName) as GUIObject;
			if(_fills[i] == null)
			{
				Debug.LogError("Could not find '" + fillName + "'");
			}
			else
			{
				fillName = string.Format("Fill{0}_anim", i);
				_fillFadeOuts[i] = _fills[i].getNeuron(fillName) as GUIObject;
				if(_fillFadeOuts[i] == null)
				{
					Debug.LogError("Could not find '" + fillName + "'");
				}
				else
				{
					_fillFadeOuts[i].active = false;
				}
			}
		}

		_icons = new GUIObject[PlayerDataFacade.MAX_UPGRADE_LEVEL];
		_iconSplashes = new GUIObject[PlayerDataFacade.MAX_UPGRADE_LEVEL];
		for(int i = 0; i < PlayerDataFacade.MAX_UPGRADE_LEVEL; ++i)
		{
			string iconGroupName = string.Format("iconGroup/icon{0}splash", i);
			_iconSplashes[i] = bar._object.getNeuron(iconGroupName) as GUIObject;
			if(_iconSplashes[i] == null)
			{
				Debug.LogError("Could not find '" + iconGroupName + "'");
			}
			else
			{
				string iconName = string.Format("icon{0}", i);
				_icons[i] = _iconSplashes[i].getChild(iconName) as GUIObject;
				if(_icons[i] == null)
				{
					Debug.LogError("Could not find '" + iconName + "'");
				}
			}
		}

		// The full-bar animation starts disabled and is only enabled by Flash.
		_fillUpAnim = bar.transform.Find("RankBar/FullBarAnim").gameObject.GetComponent<GUIEd_Object>();
		_fillUpAnim._object.active = false;

		_animate = false;
		_currentAnimationObject = null;

		playerData.GetUpgradeStat(_data, out _upgradeLevel, out _fillLevel);

		upgradeLevel = _upgradeLevel;
		fillLevel = _fillLevel;

		_animate = true;
	}

	public void UpdateData()
	{
		PlayerDataFacade playerData = Facades<PlayerDataFacade>.Instance;

		playerData.SetUpgradeStat(_data, _upgradeLevel, _fillLevel);
	}

	public void Update()
	{

	}

	public void Flash()
	{
		_currentAnimationObject = _fillUpAnim._object;
		_currentAnimationObject.active = true;
		_currentAnimationObject.visible = true;
		_currentAnimationObject.Refresh(true);
		_fillUpAnim.OnPlayAnimation(2);

		_animType = AnimationType.FlashAnimation;
	}

	/// <summary>
	/// Reading this has side effects: once the animation object stops, grade and flash objects are
	/// disabled and the state is cleared; it returns true when nothing is playing.
	/// </summary>
	public bool TransitionFinished
	{
		get
		{
			if(_animType == AnimationType.None || _currentAnimationObject == null)
				return true;

			if(!_currentAnimationObject.monoObject.animating)
			{
				switch(_animType)
				{
					case AnimationType.GradeIncreaseAnimation:
					case AnimationType.FlashAnimation:
					{
						_currentAnimationObject.active = false;
						ClearAnimation();
						return true;
					}

					case AnimationType.UpgradeIncreaseAnimation:
					{
						ClearAnimation();
						return true;
					}
				}
			}
			return false;
		}
	}

	void ClearAnimation()
	{
		_currentAnimationObject = null;
		_animType = AnimationType.None;
	}

	/// <summary>
	/// pip is the old fill level, i.e. the pip being filled: fill 2→3 animates pip 2, and that
	/// fill's alpha is set directly because the setter returns before redrawing.
	/// </summary>
	void StartGradeIncreaseAnimation(int pip)
	{
		Debug.Log("StartGradeIncreaseAnimation");

		_currentAnimationObject = _fillFadeOuts[pip];
		_currentAnimationObject.active = true;
		_currentAnimationObject.visible = true;
		_currentAnimationObject.monoObject.OnPlayAnimation(5);
		
		_animType = AnimationType.GradeIncreaseAnimation;

		_fills[pip].alpha = 1;
	}

	public int fillLevel
	{
		get { return _fillLevel; }
		set
		{
			int oldFillLevel = _fillLevel;
			_fillLevel = value;
			if(_animate)
			{
				// Only an increase while animating takes this path; decreases and initial values
				// fall through to the full redraw.
				if(oldFillLevel < _fillLevel)
				{
					StartGradeIncreaseAnimation(oldFillLevel);
					return;
				}
			}

			// Pips below the fill level are opaque, the rest 0.25; e.g. fill 3 gives pips 0–2
			// full.
			int currentPip = 0;
			foreach(GUIObject fill in _fills)
			{
				fill.alpha = (_fillLevel > currentPip) ? 1 : .25f;
				currentPip ++;
			}
		}
	}

	public int upgradeLevel
	{
		get { return _upgradeLevel; }
		set
		{
			_upgradeLevel = value;

			// At the maximum level the grade pips are hidden, as no further grades can be earned.
			if(upgradeLevel >= numLevels)
			{
				((GUIObject)bar._object.getNeuron("RankBar")).active = false;
			}
			
			int currentPip = 0;
			foreach(GUIObject icon in _icons)
			{
				icon.alpha = (_upgradeLevel > currentPip) ? 1 : .25f;
				currentPip ++;
			}
			
			currentPip = 0;
			foreach(GUIObject splash in _iconSplashes)
			{
				// Earned splashes are drawn at half alpha and unearned ones at full, the inverse
				// of the icons.
				splash.alpha = (_upgradeLevel > currentPip) ? .5f : 1;
				currentPip ++;
			}
		}
	}

	public GUIObject button
	{
		get { return (GUIObject)bar._object.getNeuron("upgradeBtn"); }
	}

	public bool canUpgrade
	{
		get
		{
			// Needs a point to spend and a level below the number of icons.
			return Facades<PlayerDataFacade>.Instance.levelPointsToSpend > 0 && upgradeLevel < numLevels;
		}
	}

}
