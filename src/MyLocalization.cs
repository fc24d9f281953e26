/*
 * Lazily loads a tab-separated text asset into a table keyed by each line's first field, then
 * returns one field of a key's row, or an empty string.
 */
using UnityEngine;
using System.Collections;
using System;
public static class MyLocalization{
	public enum Language{
		chinese = 0,
		japanese = 1,
	}

	//hashtable里面存的的一个key 多个value typ[] 只支持前两个
	static Hashtable allMessage;
	
	static void getAllMessage () {
		if(allMessage==null){
				allMessage = new Hashtable();
			TextAsset bindata = Resources.Load<TextAsset>("Localization/allLanguageMessage");
			string messages = (string)bindata.text;
			string[] linesMessage = messages.Split('\n');
			ToolsUtil.debugLog("@#$ linesMessage.Length="+linesMessage.Length+",messages="+messages);
			for (int i = 0; i < linesMessage.Length; i++)
			{
				linesMessage[i] = linesMessage[i].Replace("\\n","\n");
				string[] rowMessage = linesMessage[i].Split('\t');
				// Hashtable.Add throws on a repeated key, so first fields must be unique across
				// the file.
				allMessage.Add (rowMessage[0],rowMessage);
				ToolsUtil.debugLog("@#$ linesMessage["+i+"]="+linesMessage[i]+",rowsMessage="+ToolsUtil.paresObjectArrayToString(rowMessage));
			}
		}
	}
	public static string getMessageByKey(string key,global::Language language = global::Language.chinese) {
		string text = string.Empty;
		getAllMessage();
		if(allMessage[key] == null){
			return text ;
		}else{
			string[] rowMessage = (string[])allMessage[key];
			// The language's integer value is used directly as the field index, and field 0 is the
			// key itself; an index past the row's end leaves the result empty.
			int index = (int)language;
			if(index<rowMessage.Length){
				text = rowMessage[index];
			}
		}
		return text;
	}
}
