using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh: no saved preferences, the example's scene loaded, and
/// typed lines run as the start runs them.
/// </summary>
public abstract class SceneTest {
	protected SceneTest(){
		PlayerPrefs.DeleteAll();
		Scene.Load();
	}

	protected static void Run(params string[] lines){
		foreach (string line in lines) Program.Run(line);
	}

	protected static T Find<T>(string name) where T : Component {
		return Program.Find(name).GetComponent<T>();
	}

	protected static AppModel Model { get { return AppModel.Instance; } }
}
