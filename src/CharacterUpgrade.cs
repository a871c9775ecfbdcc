/*
 * Runs a three-stat upgrade screen built on the damage, speed and lives UpgradeBar instances. A
 * press calls OnUpgrade, either directly or after the "Spend Point Dialog" link returns "Yes";
 * OnUpgrade raises the bar's fill by one grade. Update then drives a small state machine over
 * _transitioningBar and _animType. Grade waits for the pip animation, and a full bar moves on to
 * Flash, then Upgrade, which plays each character picture in turn. The upgrade ends by zeroing the
 * fill, raising the upgrade level and saving. While _transitioningBar is set, further upgrades are
 * refused.
 */
using UnityEngine;
using DeepThought;

public class CharacterUpgrade : MonoBehaviour
{
	public UpgradeBar damageBar;
	public UpgradeBar speedBar;
	public UpgradeBar livesBar;

	public GUIEd_Object[] characterPics;
	public GUIEd_Object pointsToSpend;

	/// <summary>
	/// Seconds each character picture gets during the Upgrade phase before the next one starts.
	/// </summary>
	const float CHAR_TRANSITION_LEN = 0.15f;
	const float CHAR_TRANSITION_STRETCH = 1.54f;
	/// <summary>
	/// Copied from damageBar on activation; the warnings below fire when the other bars disagree,
	/// since one pair of limits serves all three bars.
	/// </summary>
	int _maxFill;
	int _maxUpgrade;

	/// <summary>
	/// _pressedBar remembers the bar a confirmation dialog refers to; a non-null _transitioningBar
	/// means an animation owns the screen and blocks input.
	/// </summary>
	UpgradeBar _pressedBar;
	UpgradeBar _transitioningBar;
	float _transitionTime;
	int _currentChar;
	bool _showing;

	enum AnimationType
	{
		None,
		Grade,
		Flash,
		Upgrade
	};
	AnimationType _animType;

	/// <summary>
	/// When true a press upgrades at once; otherwise the dialog link is followed and
	/// OnLocationChange finishes the upgrade.
	/// </summary>
	bool DO_SKIP_CONFIRMATION_DIALOG = true;

	void OnScreenActivated()
	{
		Debug.Log("Character Upgrade Screen Activated");
		PlayerDataFacade playerData = Facades<PlayerDataFacade>.Instance;

		damageBar.Initialise(playerData, playerData.damage);
		speedBar.Initialise(playerData, playerData.speed);
		livesBar. Initialise(playerData, playerData.lives);

		if(damageBar.numGrades != speedBar.numGrades || damageBar.numGrades != livesBar.numGrades)
		{
			Debug.LogWarning("Fill bars have different numbers of subdivision. This code won't work.");
		}
		if(damageBar.numLevels != speedBar.numLevels || damageBar.numLevels != livesBar.numLevels)
		{
			Debug.LogWarning("Icons are different amounts. This code won't work.");
		}

		pointsToSpend._object.guiText= playerData.levelPointsToSpend.ToString();

		_maxFill = damageBar.numGrades;
		_maxUpgrade = damageBar.numLevels;

		_pressedBar = null;
		_transitioningBar = null;
		_showing = true;

		Facades<AudioFacade>.Instance.StartMusic("Ninjago_Theme_02", 0.1f);

		// The Upgrade phase measures progress with the scaled Time.time, so a timeScale of 0 would
		// freeze it.
		Time.timeScale = 1;

		UpdateButtonVisibilities();
	}

	void OnScreenDeactivated()
	{
		if(_showing)
		{
			_showing = false;
		}
	}

	void OnUpgrade(UpgradeBar bar)
	{
		if(_transitioningBar != null)
			return; //Shouldn't get called unless the UI is invisible due to transition, but still, belt and braces.

		if(bar.upgradeLevel == _maxUpgrade)
			return; //Also shouldn't happen, unless someone is waiting a long time before selecting their final choice in a bar.

		Facades<AudioFacade>.Instance.PlaySound("gui_spend_point", 1);

		StartGradeTransition(bar);
	}

	void StartGradeTransition(UpgradeBar bar)
	{
		_transitioningBar = bar;
		_animType = AnimationType.Grade;
		// Goes through UpgradeBar.fillLevel, which starts the pip animation. Below the maximum the
		// grade is saved now; the last grade is only saved by OnUpgradeComplete, e.g. with
		// _maxFill 5, fill 3→4 is saved but 4→5 leads to Flash.
		bar.fillLevel++;

		if(bar.fillLevel < _maxFill)
		{
			_transitioningBar.UpdateData();

			pointsToSpend._object.guiText = Facades<PlayerDataFacade>.Instance.levelPointsToSpend.ToString();

			UpdateButtonVisibilities();
		}
	}

	void StartFlashAnimation(UpgradeBar bar)
	{
		_transitioningBar = bar;
		_transitioningBar.Flash();
		_animType = AnimationType.Flash;
		Facades<AudioFacade>.Instance.PlaySound("gui_level_up", 1);
	}

	void StartUpgradeTransition(UpgradeBar bar)
	{
		_transitioningBar = bar;
		_transitionTime = Time.time;
		_currentChar = 0;

		characterPics[_currentChar].OnPlayAnimation(1);
		_animType = AnimationType.Upgrade;
	}

	/// <summary>
	/// Dispatches one phase per frame; with no bar transitioning, nothing runs.
	/// </summary>
	void Update()
	{
		if(_transitioningBar != null)
		{
			switch(_animType)
			{
				case AnimationType.Upgrade:UpdateTransitioningBar();break;
				case AnimationType.Grade:UpdateTransitioningGrade();break;
				case AnimationType.Flash:UpdateTransitioningFlash();break;
			}
		}
	}

	void UpdateTransitioningGrade()
	{
		_transitioningBar.Update();

		// TransitionFinished also clears the bar's animation state, so it is polled every frame
		// rather than read once.
		if(_transitioningBar.TransitionFinished)
		{
			if(_transitioningBar.fillLevel == _maxFill)
			{
				StartFlashAnimation(_transitioningBar);
			}
			else
			{
				OnGradeComplete();
			}
		}
	}

	void UpdateTransitioningFlash()
	{
		_transitioningBar.Update();

		if(_transitioningBar.TransitionFinished)
		{
			StartUpgradeTransition(_transitioningBar);
		}
	}

	void UpdateTransitioningBar()
	{
		// Every CHAR_TRANSITION_LEN seconds (0.15) the next picture plays and one pip is drained
		// through the non-animating decrease path of fillLevel.
		float progress = (Time.time - _transitionTime)/(CHAR_TRANSITION_LEN);
		if(progress > 1)
		{
			_currentChar ++;
			_transitioningBar.fillLevel--;
			_transitionTime = Time.time;
			if(_currentChar == characterPics.Length)
			{
				OnUpgradeComplete();
			}
			else
			{
				characterPics[_currentChar].OnPlayAnimation(1);
			}
		}
	}
	
	void OnGradeComplete()
	{
		_transitioningBar = null;
	}

	/// <summary>
	/// Fill is zeroed first (a decrease, so no animation), then upgradeLevel++ may hide the RankBar
	/// at the maximum; UpdateData saves both before the bar is released.
	/// </summary>
	void OnUpgradeComplete()
	{
		_transitioningBar.fillLevel = 0;
		_transitioningBar.upgradeLevel++;

		_transitioningBar.UpdateData();
		_transitioningBar = null;

		pointsToSpend._object.guiText = Facades<PlayerDataFacade>.Instance.levelPointsToSpend.ToString();

		UpdateButtonVisibilities();
	}
	
	/// <summary>
	/// The bar is remembered before the canUpgrade check so a later dialog "Yes" knows which bar to
	/// upgrade.
	/// </summary>
	void OnDamagePress()
	{
		_pressedBar = damageBar;
		if(!_pressedBar.canUpgrade) return;

		if(DO_SKIP_CONFIRMATION_DIALOG)
		{
			OnUpgrade(_pressedBar);
		}
		else
		{
			PopUp();
		}
	}

	void OnSpeedPress()
	{
		_pressedBar = speedBar;
		if(!_pressedBar.canUpgrade) return;

		if(DO_SKIP_CONFIRMATION_DIALOG)
		{
			OnUpgrade(_pressedBar);
		}
		else
		{
			PopUp();
		}
	}

	void OnLivesPress()
	{
		_pressedBar = livesBar;
		if(!_pressedBar.canUpgrade) return;

		if(DO_SKIP_CONFIRMATION_DIALOG)
		{
			OnUpgrade(_pressedBar);
		}
		else
		{
			PopUp();
		}
	}
	
	void PopUp()
	{
		Facades<FlowFacade>.Instance.FollowLink("Spend Point Dialog");
	}

	/// <summary>
	/// Only a "popup" location with "Yes" upgrades the remembered bar, which is then forgotten.
	/// </summary>
	void OnLocationChange(string[] args)
	{
		if(args[0] == "popup" && args[1] == "Yes")
		{
			OnUpgrade(_pressedBar);
			_pressedBar = null;
		}
	}

	/// <summary>
	/// A button is shown only while its bar can still be upgraded and points remain.
	/// </summary>
	void UpdateButtonVisibilities()
	{
		damageBar .button.active = damageBar .canUpgrade;
		speedBar  .button.active = speedBar  .canUpgrade;
		livesBar  .button.active = livesBar  .canUpgrade;
	}
}
