// Each test builds the example's scene anew, with a fresh persistentDataPath folder; the tests
// share the engine's static state, so they do not run in parallel.
using System.IO;
using GooglePlayGames;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : System.IDisposable
{
	/// <summary>
	/// Resets every static setting the tests change: language, offline flag, time scale, frame
	/// rate, sign-in and social platform. This keeps any test from inheriting another's state. It
	/// also points persistentDataPath at a new temp folder before the scene is built.
	/// </summary>
	protected SceneTest(string lang = "en_US.UTF-8")
	{
		System.Environment.SetEnvironmentVariable("LANG", lang);
		EngineHost.offline = false;
		Time.timeScale = 1f;
		Application.targetFrameRate = -1;
		PlayGamesPlatform.Instance.SignOut();
		Social.Active = null;
		EngineHost.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		EngineHost.LoadScene(SceneBuilder.Build);
	}

	public void Dispose()
	{
		// Removes this test's save folder and everything in it.
		Directory.Delete(Application.persistentDataPath, true);
	}

	protected static DataManager Data { get { return DataManager.instance; } }
	protected static GameObject Find(string name) { return Program.Find(name); }
	protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
	protected static string[] Events(string name) { return Get<PlayMakerFSM>(name).Fsm.TakeEvents(); }
	protected static string SaveFile { get { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.json")); } }

	/// <summary>
	/// Each step advances the engine by the given seconds; the default is one frame at 60 FPS.
	/// </summary>
	protected static void Frames(int count, float seconds = 1f / 60f)
	{
		for (int i = 0; i < count; i++) EngineHost.Step(seconds);
	}

	/// <summary>
	/// Binds the action to the named object's FSM and enters it once. The action is returned so a
	/// test can read its outputs or enter it again.
	/// </summary>
	protected static T Act<T>(string fsmObject, T action) where T : FsmStateAction
	{
		action.Fsm = Get<PlayMakerFSM>(fsmObject).Fsm;
		action.OnEnter();
		return action;
	}

	protected static void SignIn()
	{
		GPGSManager.instance.SignIn();
		Social.localUser.Authenticate(success => { });
	}

	protected static void NewGuest()
	{
		Data.isGuestPlay = true;
		Data.MakeNewPlayer();
		Data.GetPlayerDataFromJson();
	}

	protected static void OpenReady()
	{
		NewGuest();
		Find("ReadyScreen").SetActive(true);
		Frames(1);
	}

	protected static void StartRun()
	{
		NewGuest();
		Data.ResetPlayerEquip();
		Find("ShootingScreen").SetActive(true);
		Frames(1);
	}

	/// <summary>
	/// Parents the copy under the shooting scene, then sets its world position, and only after that
	/// activates it.
	/// </summary>
	protected static Bullet Shoot(string name, float x, float y)
	{
		var copy = (GameObject)Object.Instantiate(Data.bulletPrefab);
		copy.name = name;
		copy.transform.SetParent(Data.shootingScene, false);
		copy.transform.position = new Vector3(x, y, 0);
		copy.SetActive(true);
		return copy.GetComponent<Bullet>();
	}

	/// <summary>
	/// Console.Out is put back even when the action throws.
	/// </summary>
	protected static string Output(System.Action action)
	{
		var writer = new StringWriter();
		TextWriter old = System.Console.Out;
		System.Console.SetOut(writer);
		try { action(); }
		finally { System.Console.SetOut(old); }
		return writer.ToString();
	}
}
