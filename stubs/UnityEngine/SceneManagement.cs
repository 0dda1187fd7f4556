// Stand-in for Unity's UnityEngine.SceneManagement and UnityEngine.UI (not Unity's code): scene loading through host-registered builders; two plain UI widgets.
using System;
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal string sceneName;
		internal int index;
		public string name { get { return sceneName ?? ""; } }
		public int buildIndex { get { return sceneName == null ? -1 : index; } }
		public bool isLoaded { get { return sceneName != null; } }
		public string path { get { return sceneName == null ? "" : "Assets/Scenes/" + sceneName + ".unity"; } }
		public bool IsValid() { return sceneName != null; }
		public GameObject[] GetRootGameObjects() { return Engine.Roots; }
		public static bool operator ==(Scene a, Scene b) { return a.sceneName == b.sceneName; }
		public static bool operator !=(Scene a, Scene b) { return a.sceneName != b.sceneName; }
		public override bool Equals(object o) { return o is Scene && this == (Scene)o; }
		public override int GetHashCode() { return name.GetHashCode(); }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		/// <summary>
		/// Listeners always receive Single as the mode, even for loads requested as Additive.
		/// </summary>
		internal static void RaiseLoaded(Scene s) { Action<Scene, LoadSceneMode> cb = sceneLoaded; if (cb != null) cb(s, LoadSceneMode.Single); }

		public static int sceneCount { get { return 1; } }
		public static Scene GetActiveScene() { return Engine.ActiveScene; }
		public static void LoadScene(string sceneName) { Engine.QueueScene(sceneName); }
		public static void LoadScene(int sceneBuildIndex) { Engine.QueueScene(Engine.SceneName(sceneBuildIndex)); }
		/// <summary>
		/// The mode is ignored here, so Additive replaces the scene as Single does, while Unity
		/// keeps the loaded scenes open in Additive mode.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.QueueScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.QueueScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.QueueScene(Engine.SceneName(sceneBuildIndex)); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.QueueScene(sceneName); }
	}
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : Events.UnityEvent<string> { }
		public class OnChangeEvent : Events.UnityEvent<string> { }
		string value = "";
		public string text { get { return value; } set { this.value = value ?? ""; onValueChanged.Invoke(this.value); } }
		public int characterLimit { get; set; }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) { calls += call; }
		public void RemoveListener(UnityAction call) { calls -= call; }
		public void RemoveAllListeners() { calls = null; }
		public void Invoke() { if (calls != null) calls(); }
	}

	public class UnityEvent<T0>
	{
		UnityAction<T0> calls;
		public void AddListener(UnityAction<T0> call) { calls += call; }
		public void RemoveListener(UnityAction<T0> call) { calls -= call; }
		public void RemoveAllListeners() { calls = null; }
		public void Invoke(T0 arg0) { if (calls != null) calls(arg0); }
	}
}
