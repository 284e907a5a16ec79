/// <summary>
/// One themed package of the word bank.
/// </summary>
[System.Serializable]
public class WordPackage {

	public string Name;
	public string[] Words;
}
