using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Asset holding the word packages; a level takes its words from the package its PackageName names.
/// </summary>
public class WordBank : ScriptableObject {

	public List<WordPackage> Dic = new List<WordPackage>();
}
