using UnityEngine;

using System;
using System.Collections;
using System.IO;

namespace Supersonic
{
	
// Text output utilities
public static class TextUtils {
	// Class LineFilter
	public class LineFilter {
		// StartsWith
		public StartsWith m_StartsWith = new StartsWith();
		// Class StartsWith
		public class StartsWith {
			public string[] m_Ignore = null;
			public string[] m_Require = null;
		}
	}
	// Lines
	public static string[] Lines(string text) {
		LineFilter filter = null;
		return Lines(text, filter);
	}
	// Lines
	public static string[] Lines(string text, LineFilter filter) {
		
		ArrayList lines = new ArrayList();
		StringReader reader = new StringReader(text);
		// A trailing newline adds no empty last line, because Peek reaches -1 first.
		while (reader.Peek() != -1) {
			bool include = true;
			string line = reader.ReadLine();
			
			if (filter != null) {
				if (filter.m_StartsWith.m_Ignore != null) {
					// Exclude lines that start with an entry from this string array
					foreach (string i in filter.m_StartsWith.m_Ignore) {
						if (line.StartsWith(i)) {
							include = false;
							break;
						}
					}
				}
				// A line the ignore list drops stays dropped, whatever the require list says.
				if (include && filter.m_StartsWith.m_Require != null) {
					// Only include lines that start with an entry from this string array
					include = false;
					foreach (string i in filter.m_StartsWith.m_Require) {
						if (line.StartsWith(i)) {
							include = true;
							break;
						}
					}
				}
			}
			if (include) {
				lines.Add(line);
			}
		}
		return lines.ToArray(typeof(string)) as string[];
	}
}
	
}// ns
