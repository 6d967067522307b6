/*
 * Parses tab-separated key and value lines into a static dictionary and serves typed lookups from
 * it. Keys are lowercased both on load and on lookup, so matching ignores case. The values are the
 * remaining columns, read by index. The getters need the dictionary that Init creates;
 * WaitUntilReady lets a coroutine wait for that. A missing key yields an empty string, which
 * GetInt and GetFloat turn into 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Supersonic
{
	public static class ConfigHandler
	{
		private static Dictionary< string, string[] > m_Dictionary = null;
		
		public static bool isReady
		{
			get { return m_Dictionary != null; }
		}
		
		public static void Init( TextAsset file )
		{
			m_Dictionary = new Dictionary< string, string[] >();
			
			// A null file falls back to the "config" asset in Resources.
			if( file == null )
			{
				file = Resources.Load("config", typeof(TextAsset)) as TextAsset;	
			}
			
			string[] lines = TextUtils.Lines(file.text);
			
			foreach (string line in lines)
			{
				// Only lines that begin with "//" at the very first column are skipped.
				if (line.StartsWith("//"))
				{
					continue;
				}
				
				// Empty columns are dropped, so "Key\t\t5" splits to "Key" and "5".
				string[] parts = line.Split( new char[]{ '\t' }, System.StringSplitOptions.RemoveEmptyEntries );
				
				int count = parts.Length;
				
				if( count > 1 )
				{
					string key = parts[0].ToLower();
					
					string[] values = new string[count-1];
					for( int i = 1; i < count; i++ )
						values[i-1] = parts[i];
					
					// A duplicate key takes the later line's values, and parsing goes on.
					m_Dictionary[key] = values;
				}
				else if( count == 1 )
				{
				}
			}
		}

		public static void Init( string filetext )
		{
			// Like the other overload, this one starts a new dictionary, so calling either Init
			// discards all earlier entries.
			m_Dictionary = new Dictionary< string, string[] >();
			
			string[] lines = TextUtils.Lines(filetext);
			
			foreach (string line in lines)
			{
				if (line.StartsWith("//"))
				{
					continue;
				}
				
				string[] parts = line.Split( new char[]{ '\t' }, System.StringSplitOptions.RemoveEmptyEntries );
				
				int count = parts.Length;
				
				if( count > 1 )
				{
					string key = parts[0].ToLower();
					string[] values = new string[count-1];
					for( int i = 1; i < count; i++ )
						values[i-1] = parts[i];
					
					if( m_Dictionary.ContainsKey(key) )
					{
						// Logs the duplicate key; the later line's values replace it.
						Debug.LogErrorFormat("Key \"{0}\" already exists in dictionary", key);
					}

					m_Dictionary[key] = values;
				}
				else if( count == 1 )
				{
				}
			}
		}

		public static bool KeyExists( string key )
		{
			key = key.ToLower();
			return m_Dictionary.ContainsKey(key);
		}
		
		public static string GetString( string key )
		{
			return GetString(key, 0);
		}
		
		public static string GetString( string key, int index )
		{
			if( KeyExists(key) )
			{
				key = key.ToLower();
				string[] values = m_Dictionary[key];
				// The index must be less than the key's value count; a missing key returns an
				// empty string whatever the index.
				return values[index];
			}
			return string.Empty;
		}
		
		public static int GetInt( string key )
		{
			return GetInt(key, 0);
		}
		
		public static int GetInt( string key, int index )
		{
			string value = GetString(key, index);
			
			int result = 0;
			// Text that does not parse, such as "" or "abc", leaves result at 0.
			int.TryParse(value, out result);
			return result;
		}
		
		public static float GetFloat( string key )
		{
			return GetFloat(key, 0);
		}
		
		public static float GetFloat( string key, int index )
		{
			string value = GetString(key, index);
			
			float result = 0f;
			// Text that does not parse leaves result at 0f.
			float.TryParse(value, out result);
			return result;
		}

		public static IEnumerator WaitUntilReady()
		{
			// Checks once per frame until Init has created the dictionary.
			while( !isReady )
				yield return null;
		}
	}
}
