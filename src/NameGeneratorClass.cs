using UnityEngine;

/// <summary>
/// Builds fighter names from syllables with UnityEngine.Random, so a seed gives the same name.
/// </summary>
public class NameGeneratorClass {
	static string[] syllables = {"ka", "ro", "mi", "tus", "zan", "del", "gor", "vin", "lo", "rek", "sha", "bu"};

	public static string Generate(){
		string name = string.Empty;
		int count = UnityEngine.Random.Range(2, 4);
		for (int i=0; i<count; i++) {
			name += syllables[UnityEngine.Random.Range(0, syllables.Length)];
		}
		return name.Substring(0, 1).ToUpper() + name.Substring(1);
	}
}
