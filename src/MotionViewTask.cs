/*
 * Builds fixed, per-character playlists of steps for the motion viewer. Each Get method looks up
 * action skill parameters by id from the ParameterManager reached through the GameManager
 * singleton. It wraps them as skill-mode tasks and ends the list with an ONLY_EXCELLENT step;
 * Alisa's list has a chant-only step in second place instead of a second skill. Every list then
 * passes through _SetUp, which fills in the fields the templates leave unset. A MotionViewTask is
 * one step: the skill, the mode, a delay held as both text and number, and a play status.
 */
using UnityEngine;
using MotionViewerDefines;
using System.Collections.Generic;

/// <summary>
/// モーションビューアータスク
/// </summary>
public class MotionViewTask
{
	/// <summary>
	/// Skill played by this step; the templates leave it null for mode-only steps until _SetUp
	/// replaces null with an empty ActionSkillParam.
	/// </summary>
	public ActionSkillParam skill { get; set; }
	/// <summary>
	/// Text form of the delay; _SetUp writes it first and derives delay from it, so the two always
	/// match after setup.
	/// </summary>
	public string delayStr { get; set; }
	public ACTION_MODE mode { get; set; }
	public float delay { get; set; }
	/// <summary>
	/// Set to PLAY_STATUS_FINISH by _SetUp for every task, so each playlist starts out with no step
	/// marked as running.
	/// </summary>
	public PLAY_STATUS playStatus { get; set; }
}

/// <summary>
/// モーションビューアータスクテンプレート
/// </summary>
public class MotionViewTaskTemplate
{
	/// <summary>
	/// アイゾのモーション再生
	/// </summary>
	public static List<MotionViewTask> GetIzo()
	{
		// Every template reads its skills from this manager, so parameter data must already be
		// loaded when these methods are called.
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		List<MotionViewTask> taskList = new List<MotionViewTask>();


		//=== Action01 ===

		MotionViewTask	task;

		task = new MotionViewTask();
		task.skill = paramManager.GetActionSkillParam(1000);	// アイゾのアクション01
		task.mode = ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		task = new MotionViewTask();
		task.skill = paramManager.GetActionSkillParam(3000);	// アイゾのアクション02
		task.mode = ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		// A mode-only step with no skill id; _SetUp gives it an empty ActionSkillParam, so skill
		// is non-null on every returned task.
		task = new MotionViewTask();
		task.mode = ACTION_MODE.ACTION_MODE_ONLY_EXCELLENT;
		taskList.Add(task);

		return _SetUp(taskList);
	}

	/// <summary>
	/// ランドルフのモーション再生
	/// </summary>
	public static List<MotionViewTask> GetRandolph()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		List<MotionViewTask> taskList = new List<MotionViewTask>();

		MotionViewTask task;

		task = new MotionViewTask();
		task.skill = paramManager.GetActionSkillParam(1001);	// ランドルフのアクション01
		task.mode = ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		task = new MotionViewTask();
		task.skill = paramManager.GetActionSkillParam(4000);	// ランドルフのアクション02
		task.mode = ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		task = new MotionViewTask();
		task.mode = ACTION_MODE.ACTION_MODE_ONLY_EXCELLENT;
		taskList.Add(task);

		return _SetUp(taskList);
	}

	/// <summary>
	/// アレッサのモーション再生
	/// </summary>
	public static List<MotionViewTask> GetAlece()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		List<MotionViewTask> taskList = new List<MotionViewTask>();

		MotionViewTask task;

		task = new MotionViewTask();
		task.skill = paramManager.GetActionSkillParam(1002);	// アレサのアクション01
		task.mode = ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		task = new MotionViewTask();
		task.skill = paramManager.GetActionSkillParam(6000);	// アレサのアクション02
		task.mode = ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		task = new MotionViewTask();
		task.mode = ACTION_MODE.ACTION_MODE_ONLY_EXCELLENT;
		taskList.Add(task);

		return _SetUp(taskList);
	}

	/// <summary>
	/// グーリーのモーション再生
	/// </summary>
	public static List<MotionViewTask> GetGuri()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		List<MotionViewTask> taskList = new List<MotionViewTask>();

		MotionViewTask task;

		task = new MotionViewTask();
		task.skill = paramManager.GetActionSkillParam(1003);	// グーリーのアクション01
		task.mode = ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		task = new MotionViewTask();
		task.skill = paramManager.GetActionSkillParam(5003);	// グーリーのアクション02
		task.mode = ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		task = new MotionViewTask();
		task.mode = ACTION_MODE.ACTION_MODE_ONLY_EXCELLENT;
		taskList.Add(task);

		return _SetUp(taskList);
	}

	/// <summary>
	/// アリスのモーション再生
	/// </summary>
	public static List<MotionViewTask> GetAlisa()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		List<MotionViewTask> taskList = new List<MotionViewTask>();

		MotionViewTask task;

		task = new MotionViewTask();
		task.skill = paramManager.GetActionSkillParam(1005);	// アリスのアクション01
		task.mode = ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		task = new MotionViewTask();
		// A chant-only step with no skill, taking the place of the second skill step the other
		// templates use.
		task.mode = ACTION_MODE.ACTION_MODE_ONLY_CHANT;				// アリスの詠唱
		taskList.Add(task);

		task = new MotionViewTask();
		task.mode = ACTION_MODE.ACTION_MODE_ONLY_EXCELLENT;
		taskList.Add(task);

		return _SetUp(taskList);
	}

	/// <summary>
	/// モニカのモーション再生
	/// </summary>
	public static List<MotionViewTask> GetMonica()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		List<MotionViewTask> taskList = new List<MotionViewTask>();

		MotionViewTask task;

		task = new MotionViewTask();
		// Uses skill id 1005, the same id used as the first step for Alisa and Emilie.
		task.skill		= paramManager.GetActionSkillParam(1005);
		task.mode		= ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		task = new MotionViewTask();
		task.skill = paramManager.GetActionSkillParam(7023);	// モニカのアクション02
		task.mode = ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		task = new MotionViewTask();
		task.mode = ACTION_MODE.ACTION_MODE_ONLY_EXCELLENT;
		taskList.Add(task);

		return _SetUp(taskList);
	}

	/// <summary>
	/// エミルのモーション再生
	/// </summary>
	public static List<MotionViewTask> GetEmilie()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		List<MotionViewTask> taskList = new List<MotionViewTask>();

		MotionViewTask task;

		task = new MotionViewTask();
		task.skill		= paramManager.GetActionSkillParam(1005);
		task.mode		= ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		task = new MotionViewTask();
		task.skill		= paramManager.GetActionSkillParam(7042);	// エミルのアクション02
		task.mode		= ACTION_MODE.ACTION_MODE_SKILL;
		taskList.Add(task);

		task = new MotionViewTask();
		task.mode		= ACTION_MODE.ACTION_MODE_ONLY_EXCELLENT;
		taskList.Add(task);

		return _SetUp(taskList);
	}

	/// <summary>
	/// Mutates each task in place and returns the same list instance, so callers get the list they
	/// built. It overwrites any delay or status a template might have set. An empty list is
	/// returned unchanged.
	/// </summary>
	private static List<MotionViewTask> _SetUp(List<MotionViewTask> taskList)
	{
		foreach (MotionViewTask task in taskList)
		{
			task.skill			= (task.skill == null) ? new ActionSkillParam() : task.skill;
			task.delayStr		= "0";
			// The delay is parsed from the string just written, so "0" becomes 0f for every task.
			task.delay			= float.Parse(task.delayStr);
			task.playStatus		= PLAY_STATUS.PLAY_STATUS_FINISH;
		}
		return taskList;
	}
}
