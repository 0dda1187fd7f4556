// Stand-in for Stan's Assets' common types (not Stan's Assets' code): SA.Common.Pattern.Singleton<T>,
// SA.Common.Models.Result and SA.Common.Models.Error.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null) instance = FindObjectOfType<T>();
				if (instance == null) {
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
				return instance;
			}
		}
	}
}

namespace SA.Common.Models
{
	public class Error
	{
		public int Code { get; private set; }
		public string Message { get; private set; }

		public Error(int code, string message)
		{
			Code = code;
			Message = message;
		}
	}

	public class Result
	{
		public Error Error { get; private set; }
		public bool IsSucceeded { get { return Error == null; } }

		public Result() { }
		public Result(Error error) { Error = error; }
	}
}
