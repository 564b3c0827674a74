/*
 * Reads and writes settings in OneSDK.ini under the application data folder through
 * GetPrivateProfileString and WritePrivateProfileString. The helper methods all end in
 * ReadFromIniFile or WriteToIniFile, using the UserConfig section unless a section is given. The
 * Caller variants take the key from the calling member's name. Values are stored as text and
 * parsed back by the requested type, and the default is returned when the key is missing or the
 * text does not parse.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using WinApp.Common;
using WinApp.Common.Extensions;

namespace IniSettings
{
	internal class IniFile
	{
		#region API函数声明

		//读Ini文件
		[DllImport("KERNEL32.dll", EntryPoint = "GetPrivateProfileString", CharSet = CharSet.Ansi)]
		private static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returnedString, int size, string filePath);

		//写Ini文件
		[DllImport("KERNEL32.dll", EntryPoint = "WritePrivateProfileString", CharSet = CharSet.Ansi)]
		private static extern long WritePrivateProfileString(string section, string key, string value, string filePath);

		#endregion

		//默认节点
		private static string SectionUpdate = "UserConfig";
		private static string IniFileName = "OneSDK.ini";
		private static string IniFileFolder = Path.Combine(AppConstants.ApplicationData, "Cyterel", "OneSDK");
		private static string IniFilePath = Path.Combine(IniFileFolder, IniFileName);

		/// <summary>
		/// 获取Int，键为调用成员名
		/// </summary>
		public static int ReadCallerInt(int defaultValue = 0, [CallerMemberName] string key = "")
		{
			// ReadString gives an empty string for a missing key, and that fails int.TryParse. A
			// missing or non-numeric value therefore returns defaultValue.
			if (!int.TryParse(ReadString(key), out var result))
			{
				return defaultValue;
			}
			return result;
		}

		/// <summary>
		/// 获取Int
		/// </summary>
		public static int ReadIntOrDefault(string key, int defaultValue = 0)
		{
			if (!int.TryParse(ReadString(key), out var result))
			{
				return defaultValue;
			}
			return result;
		}

		/// <summary>
		/// 获取String
		/// </summary>
		public static string ReadString(string key)
		{
			return ReadValue<string>(key, string.Empty);
		}

		/// <summary>
		/// 获取值，键为调用成员名
		/// </summary>
		public static T ReadCallerValue<T>(T defaultValue = default(T), [CallerMemberName] string key = "")
		{
			return ReadFromSection<T>(SectionUpdate, key, defaultValue);
		}

		/// <summary>
		/// 读取值
		/// </summary>
		public static T ReadValue<T>(string key, T defaultValue = default(T))
		{
			return ReadFromSection<T>(SectionUpdate, key, defaultValue);
		}

		/// <summary>
		/// 读取Ini
		/// </summary>
		public static T ReadFromSection<T>(string section, string key, T defaultValue = default(T))
		{
			return ReadFromIniFile(section, key, IniFilePath, defaultValue);
		}

		/// <summary>
		/// 读取配置文件
		/// </summary>
		public static T ReadFromIniFile<T>(string section, string key, string filePath, T def = default(T))
		{
			StringBuilder stringBuilder = new StringBuilder(5120);
			// The buffer holds 5120 characters, and longer values come back truncated. A missing
			// key or file yields the empty default.
			GetPrivateProfileString(section, key, string.Empty, stringBuilder, 5120, filePath);
			string text = stringBuilder.ToString();
			Type typeFromHandle = typeof(T);
			if (typeFromHandle == typeof(int))
			{
				if (int.TryParse(text, out var result))
				{
					return (T)(object)result;
				}
				return def;
			}
			if (typeFromHandle == typeof(long))
			{
				if (long.TryParse(text, out var result2))
				{
					return (T)(object)result2;
				}
				return def;
			}
			if (typeFromHandle == typeof(double))
			{
				// Parsing uses the current culture, as does the $"{value}" formatting on write. A
				// double written as 1.5 may not read back under a culture that uses a comma as the
				// decimal separator.
				if (double.TryParse(text, out var result3))
				{
					return (T)(object)result3;
				}
				return def;
			}
			if (typeFromHandle == typeof(bool))
			{
				if (bool.TryParse(text, out var result4))
				{
					return (T)(object)result4;
				}
				return def;
			}
			if (typeFromHandle == typeof(bool?))
			{
				// For bool? a missing or unparsable value returns def, which is null by default,
				// so an unset flag can be told apart from false.
				if (bool.TryParse(text, out var result5))
				{
					return (T)(object)result5;
				}
				return def;
			}
			if (typeFromHandle == typeof(Point))
			{
				try
				{
					// Point.Parse and Size.Parse throw on malformed or empty text, and the catch
					// turns that into def. A stored "10,20" parses to X=10, Y=20.
					return (T)(object)Point.Parse(text);
				}
				catch
				{
					return def;
				}
			}
			if (typeFromHandle == typeof(Size))
			{
				try
				{
					return (T)(object)Size.Parse(text);
				}
				catch
				{
					return def;
				}
			}
			if (typeFromHandle == typeof(string))
			{
				// Text made only of whitespace counts as missing, so ReadString returns
				// string.Empty rather than spaces.
				if (string.IsNullOrWhiteSpace(text))
				{
					return def;
				}
				return (T)(object)text;
			}
			// For any other T the raw string is cast directly. This succeeds only when a string is
			// a T, such as object; otherwise InvalidCastException is thrown.
			return (T)(object)text;
		}

		/// <summary>
		/// 写String
		/// </summary>
		public static void WriteString(string key, string value)
		{
			WriteValue<string>(key, value);
		}

		/// <summary>
		/// 写值，键为调用成员名
		/// </summary>
		public static void WriteCallerValue<T>(T value, [CallerMemberName] string key = "")
		{
			WriteToIniFile(SectionUpdate, key, value);
		}

		/// <summary>
		/// 写ini
		/// </summary>
		public static void WriteValue<T>(string key, T value)
		{
			WriteToIniFile(SectionUpdate, key, value);
		}

		/// <summary>
		/// 写ini
		/// </summary>
		public static void WriteToIniFile<T>(string section, string key, T value)
		{
			try
			{
				PathExtentions.CreateDirect(IniFilePath);
				// Interpolation writes null as an empty value and other types in their ToString
				// form.
				WritePrivateProfileString(section, key, $"{value}", IniFilePath);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error($"写入Configure异常：{ex}");
			}
		}
	}
}
