using UnityEngine;

/// <summary>
/// languageKey takes slot 0, so real languages start at 1.
/// </summary>
public enum Language {
	languageKey = 0,//框架预留设定
	chinese = 1,//框架预留设定
	english = 2,//框架预留设定
	Japanese = 3,//框架预留设定
	};
