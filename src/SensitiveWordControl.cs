/*
 * Masks sensitive words in a string: a comma-separated word list is loaded once into a table
 * mapping each word to asterisks of equal length, then every word is replaced in the text.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
public class SensitiveWordControl{
	static Hashtable sensitiveWordHashtable;

	/// <summary>
	/// 替换敏感字
	/// </summary>
	/// <returns>替换后结果.</returns>
	/// <param name="text">Text.</param>
	public static String getSensitiveWordHashTableControlWord(String text){
		if(sensitiveWordHashtable == null){
			sensitiveWordHashtable = new Hashtable();
			TextAsset bindata = Resources.Load<TextAsset>("Localization/sensitiveword");
			string messages = (string)bindata.text;
			string[] linesMessage = messages.Split(',');
			for (int i = 0; i < linesMessage.Length; i++)
			{
				StringBuilder sensitiveWordReplaced = new StringBuilder();
				for(int j=0;j<linesMessage[i].Length;j++){
					sensitiveWordReplaced.Append("*");
				}
				// Repeated words in the list are skipped, since Hashtable.Add would throw on them.
				if(!sensitiveWordHashtable.ContainsKey(linesMessage[i])){
					sensitiveWordHashtable.Add(linesMessage[i],sensitiveWordReplaced.ToString());
				}
			}
			ToolsUtil.debugLog("@#$ linesMessage.Length="+linesMessage.Length);
		}
		// Replacements run in the table's enumeration order; for example "abc" in "xabcx" becomes
		// "x***x".
		foreach(string sensitiveWord in sensitiveWordHashtable.Keys){
			text = text.Replace(sensitiveWord,(String)sensitiveWordHashtable[sensitiveWord]);
		}
		return text;
	}
}
