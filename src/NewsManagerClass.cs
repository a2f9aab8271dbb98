using UnityEngine;
using System.IO;

/// <summary>
/// Reads the news feed at AppModel.newsfeedURL: its first line is the version, the rest the text.
/// A version above the last one seen shows in the news dialog once.
/// </summary>
public class NewsManagerClass : MonoBehaviour {
	public GameObject newsDialog;
	public UILabel newsLabel;

	void Awake () {
		AppModel.Instance.newsManager = this;
	}

	public void StartNewsSystem(){
		string url = AppModel.Instance.newsfeedURL;
		if (url == string.Empty)
			return;
		string path = url.StartsWith("file://") ? new System.Uri(url).LocalPath : url;
		string[] lines = File.ReadAllLines(path);
		int version = int.Parse(lines[0]);
		if (version > AppModel.Instance.newsVersion) {
			newsLabel.text = string.Join("\n", lines, 1, lines.Length - 1);
			newsDialog.SetActive(true);
			AppModel.Instance.newsVersion = version;
			AppModel.Instance.SaveGameState();
			PlayerPrefs.Save();
		}
	}
}
