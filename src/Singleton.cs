using System;

/// <summary>
/// Lazily made single instance of T; T keeps its parameterless constructor private.
/// </summary>
public class Singleton<T> where T : class
{
	private static T instance;

	public static T GetInstance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)Activator.CreateInstance(typeof(T), true);
			}
			return instance;
		}
	}
}
