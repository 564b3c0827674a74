/*
 * Static helpers that the WPF client calls from many places, grouped by task. Device, model and
 * auto-sync data are fetched over AiGrpc into shared singletons. Money and weight values are
 * rounded and labelled according to settings read from Settings.Instance on every call, so a
 * settings change takes effect on the next call. Further helpers cover AES and hex conversions,
 * pinyin expansion, registry and shortcut upkeep, launching helper processes, and barcode and
 * element rendering. Two static dictionaries cache enum display texts, and GetDisplayName only
 * finds entries after InitEnumDictionary has filled its dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Win32;
using Windows.Win32.Foundation;
using Serilog;
using SpeechAnnouncer;
using NORVANOR.SDK;
using Win32Interop;
using WinApp.Class;
using WinApp.Common.Enums;
using WinApp.Extern.Transfer.Enums;
using WinApp.LableEdit;
using WinApp.Models;
using WinApp.Resource;
using WinApp.Service;

namespace WinApp.Common.Tools
{
	public static class Utils
	{
		/// <summary>
		/// Holds the most recent process started by ExcuteActiveWindow; each call replaces it.
		/// </summary>
		private static Process activeWindowProcess;
		/// <summary>
		/// Copies shop, serial and activation data into Device.Instance. A non-success reply still
		/// returns true after writing empty fallbacks, with the shop alias taken from
		/// Settings.Instance.DeviceName. Only an exception returns false, and it leaves
		/// Device.Instance unchanged.
		/// </summary>
		public static async Task<bool> GetDeviceInfo()
		{
			try
			{
				var (deviceInfoReply, statusCode, error) = await AiGrpc.Instance.DeviceGetInfoAsync();
				if (statusCode == Solvinix.JalsaDexPb.StatusCode.Success && deviceInfoReply is { Data: not null })
				{
					Device.Instance.ShopInfo = deviceInfoReply.Data.DeviceInfo.Shop;
					Device.Instance.DeviceSN = deviceInfoReply.Data.DeviceInfo.DeviceSN;
					Device.Instance.ActiveCode = deviceInfoReply.Data.DeviceInfo.ActivateInfo.ActivateCode;
					Device.Instance.ActivateExpireTime = deviceInfoReply.Data.DeviceInfo.ActivateInfo.ActivateExpireTime;
				}
				else
				{
					Device.Instance.ShopInfo = new ()
					{
						Code = string.Empty,
						Name = string.Empty,
						ScaleAlias = Settings.Instance.DeviceName,
					};
					Device.Instance.DeviceSN = string.Empty;
					Device.Instance.ActiveCode = string.Empty;
					Device.Instance.ActivateExpireTime = 0;
				}
				return true;
			}
			catch (Exception ex)
			{
				Log.Error($"获取设备信息错误：{ex.Message}");
				return false;
			}
		}
		public static int GetAmount(double cent_g)
		{
			return GetAmount((decimal)cent_g);
		}
		/// <summary>
		/// Rounds a cent amount to the step set by NumPointType: 100, 10 or 1 cents. For example,
		/// with YX and 1236 the value 123.6 becomes 1230 under QIANGSHE and 1240 under QIANGRU or
		/// SISHEWURU. An unknown NumPointType or RemType yields 0.
		/// </summary>
		public static int GetAmount(decimal cent_g)
		{
			int amount = Settings.Instance.NumPointType switch
			{
				NumPointType.Y => GetAmount(cent_g, 100, Settings.Instance.RemType),
				NumPointType.YX => GetAmount(cent_g, 10, Settings.Instance.RemType),
				NumPointType.YXX => GetAmount(cent_g, 1, Settings.Instance.RemType),
				_ => 0,
			};
			return amount;
		}
		/// <summary>
		/// Divides by the step, rounds to a whole number and multiplies back. ToZero and
		/// ToPositiveInfinity are directed modes that apply to every fraction, not just .5, whereas
		/// AwayFromZero only settles halves. For example, 1234.5 with step 10 gives 1230 under all
		/// three modes, because 123.45 is not a midpoint and rounds down for the last two.
		/// </summary>
		private static int GetAmount(decimal a, int b, RemType d) => d switch
		{
			RemType.QIANGSHE => (int)Math.Round(a / b, MidpointRounding.ToZero) * b,
			RemType.QIANGRU => (int)Math.Round(a / b, MidpointRounding.ToPositiveInfinity) * b,
			RemType.SISHEWURU => (int)Math.Round(a / b, MidpointRounding.AwayFromZero) * b,
			_ => 0,
		};
		/// <summary>
		/// Returns one (label, property name) pair per public property of T, in reflection order.
		/// The label falls back to the property name when no DescriptionAttribute is present.
		/// </summary>
		public static List<Tuple<string, string>> GetClassPropertyDescription<T>()
		{
			// 获取类型T的所有属性
			PropertyInfo[] properties = typeof(T).GetProperties();

			// 创建一个列表来存储属性的Description和PropertyName
			List<Tuple<string, string>> descriptions = new ();

			foreach (var prop in properties)
			{
				// 获取属性的Description标签
				var descriptionAttr = prop.GetCustomAttribute<DescriptionAttribute>();

				// 如果标签存在，则获取Description值，否则使用属性名作为默认值
				descriptions.Add(Tuple.Create(
					descriptionAttr?.Description ?? prop.Name,
					prop.Name));
			}

			return descriptions;
		}
		/// <summary>
		/// Divides the raw integer by 1000 and doubles the result when the EN_500G unit flag is
		/// set. For example, 1500 gives 1.5, or 3.0 with EN_500G.
		/// </summary>
		public static decimal GetWeight(int weight)
		{
			decimal value = (decimal)weight / 1000;
			if (Settings.Instance.WeightUnit.HasFlag(WeightUnit.EN_500G))
			{
				return value * 2;
			}
			return value;
		}
		public static string AesEncrypt(string str)
		{
			return AesEncrypt(str, AppConstants.ENCRYPT_KEY);
		}
		/// <summary>
		/// The UTF-8 bytes of the key serve as both Key and IV. The IV setter only accepts 16
		/// bytes, so the key must encode to exactly 16 bytes or the assignment throws. Null or
		/// empty input returns null rather than ciphertext.
		/// </summary>
		public static string AesEncrypt(string str, string key)
		{
			if (string.IsNullOrEmpty(str))
			{
				return null;
			}
			byte[] toEncryptArray = Encoding.UTF8.GetBytes(str);
			byte[] keyArray = Encoding.UTF8.GetBytes(key);

			Aes aes = Aes.Create();
			aes.Key = keyArray;
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.IV = keyArray;

			byte[] resultArray = aes.CreateEncryptor().TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
			return Convert.ToBase64String(resultArray, 0, resultArray.Length);
		}
		public static string AesDecrypt(string str)
		{
			return AesDecrypt(str, AppConstants.ENCRYPT_KEY);
		}
		/// <summary>
		/// Reverses AesEncrypt with the same key-as-IV setup. Input that is not valid Base64, or
		/// ciphertext made with another key, throws from FromBase64String or TransformFinalBlock.
		/// </summary>
		public static string AesDecrypt(string str, string key)
		{
			if (string.IsNullOrEmpty(str))
			{
				return null;
			}
			byte[] toEncryptArray = Convert.FromBase64String(str);
			byte[] keyArray = Encoding.UTF8.GetBytes(key);

			Aes aes = Aes.Create();
			aes.Key = keyArray;
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.IV = keyArray;

			byte[] resultArray = aes.CreateDecryptor().TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
			return Encoding.UTF8.GetString(resultArray);
		}
		/// <summary>
		/// WindowInteropHelper.Handle is zero until the window's native source exists, and in that
		/// case the handle overload does nothing.
		/// </summary>
		public static void SetTopCustomBar(Window window, bool isActivate = false)
		{
			WindowInteropHelper helper = new (window);
			SetTopCustomBar(helper.Handle, isActivate);
		}
		public static void SetTopCustomBar(IntPtr handle, bool isActivate = false)
		{
			if (handle != IntPtr.Zero)
			{
				// NOMOVE and NOSIZE make the call change only the z-order, leaving the window's
				// position and size as they are.
				NativeWindowApi.WindowPosFlags uFlags = NativeWindowApi.WindowPosFlags.SWP_NOMOVE | NativeWindowApi.WindowPosFlags.SWP_NOSIZE;
				if (!isActivate)
				{
					uFlags |= NativeWindowApi.WindowPosFlags.SWP_NOACTIVATE;
				}
				// A hidden window is shown as part of the same call.
				if (!(bool)NativeMethods.IsWindowVisible((HWND)handle))
				{
					uFlags |= NativeWindowApi.WindowPosFlags.SWP_SHOWWINDOW;
				}
				NativeMethods.SetWindowPos((HWND)handle, (HWND)new IntPtr(-1), 0, 0, 0, 0, uFlags);
			}
		}
		/// <summary>
		/// Joins every pinyin combination with no separator, so a phrase with two readings yields
		/// both spellings back to back.
		/// </summary>
		public static string GetPinyinString(this string chinese)
		{
			string[] array = GetPinyin(chinese);
			return String.Join("", array);
		}
		public static string[] GetPinyin(string chinese)
		{
			try
			{
				// The result text is split on spaces and brackets. A token containing a comma
				// after its first character lists alternative readings of a polyphonic character.
				string[] py = hyjiacan.py4n.Pinyin4Net.GetPinyin(chinese, (hyjiacan.py4n.PinyinFormat)4, true, true, true).Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
				if (0 < py.Length)
				{
					List<string[]> t = new ();
					string temp = "";
					for (int i = 0; i < py.Length; i++) //对多音字的词组进行分离
					{
						temp = py[i];
						if (temp.IndexOf(',') > 0)
						{
							// Alternatives are kept as given, while single readings are filtered
							// to digits and lowercase ASCII letters.
							var arr = temp.Split(',');
							t.Add(arr);
						}
						else
						{
							var sb = new StringBuilder();
							foreach (char chr in temp) //过滤掉一些杂质如\r或者\n
							{
								if (chr >= '0' && chr <= '9')
								{
									sb.Append(chr);
								}
								else if (chr >= 'a' && chr <= 'z')
								{
									sb.Append(chr);
								}
								else if (chr >= 'A' && chr <= 'Z') //把大写字母转换成小写
								{
									sb.Append(Char.ToLower(chr));
								}
							}
							if (sb.Length > 0) //真的有可能sb为空，有些是对字母的一种读音，拼音是ji(,)，但是结果就会是空字符串，无法添加的
							{
								t.Add(new string[] { sb.ToString() });
							}
						}
					}
					// Expands the per-character alternatives into all full spellings. For example,
					// [[zhong, chong], [guo]] yields zhongguo and chongguo. Empty input or any
					// exception returns an empty array.
					return PyAssembly(t, 0).ToArray();
				}
			}
			catch (Exception e)
			{
				Log.Error("\n汉字转拼音失败:" + chinese + "\n错误信息:" + e.ToString());
			}
			return new string[0];
		}
		/// <summary>
		/// Recursively builds the cartesian product of d from index start. Each alternative at
		/// start is prefixed onto every combination of the remaining entries, and the last entry
		/// contributes its alternatives directly. The result size is the product of all alternative
		/// counts, and an empty list gives an empty result.
		/// </summary>
		private static List<string> PyAssembly(List<string[]> d, int start)
		{
			List<string> l = new ();
			if (0 < d.Count)
			{
				string[] t = d[start++];
				for (int i = 0; i < t.Length; i++)
				{
					string s = t[i];
					if (d.Count <= start)
					{
						l.Add(s);
					}
					else
					{
						l.AddRange(PyAssembly(d, start).Select(a => s + a));
					}
				}
			}
			return l;
		}
		/// <summary>
		/// Concatenates the formatted number with the currency/unit label, e.g. "6.25" plus the
		/// currency symbol, a slash and the unit name.
		/// </summary>
		public static string GetDisplayPriceString(int price, PriceUnit priceUnit, string unitName = "") // priceUnit计价单位包括 称重商品(WEIGHT)和计数商品(COUNT)
		{
			var tuple = GetDisplayPrice(price, priceUnit, unitName);
			return tuple.Item1 + tuple.Item3;
		}

		public static (string v, string unit, string s) GetDisplayPriceTuple(int price, PriceUnit priceUnit, string unitName = "")
		{
			var tuple = GetDisplayPrice(price, priceUnit, unitName);
			return (tuple.Item1, tuple.Item2, tuple.Item3);
		}
		/// <summary>
		/// Builds (amount, unit, currency/unit). Count items take their unit from DisplayCountUnit,
		/// and a value outside the listed cases keeps the unitNmae that was passed in. Weight items
		/// use the description of the configured WeightUnit.
		/// </summary>
		public static Tuple<string, string, string> GetDisplayPrice(int price, PriceUnit priceUnit, string unitNmae = "") // priceUnit计价单位包括 称重商品(WEIGHT)和计数商品(COUNT)
		{
			if (priceUnit == PriceUnit.Count)
			{
				switch (Settings.Instance.DisplayCountUnit)
				{
					case CountPriceUnit.Default:
						// Under Default, an empty unit name or "件" is shown as the base Ge unit,
						// and any other name is kept.
						unitNmae = ((unitNmae == "件" || string.IsNullOrEmpty(unitNmae)) ? Language.BasePriceUnitGe : unitNmae);
						break;
					case CountPriceUnit.Ge:
						unitNmae = Language.BasePriceUnitGe;
						break;
					case CountPriceUnit.Fen:
						unitNmae = Language.BasePriceUnitFen;
						break;
					case CountPriceUnit.Jian:
						unitNmae = Language.BasePriceUnitJian;
						break;
				}
			}

			if (priceUnit == PriceUnit.Weight && Settings.Instance.WeightUnit.HasFlag(WeightUnit.EN_500G)) //500G计价重量被除以2
			{
				// Integer halving truncates odd cents, so 1999 becomes 999. For example, 1250 with
				// EN_500G displays as "6.25".
				price /= 2;
			}
			string s = priceUnit == PriceUnit.Count ? unitNmae : Utils.GetDescription(Settings.Instance.WeightUnit);
			return Tuple.Create((price / 100.0).ToString("F2"), s, Language.BaseCurrencyUnit + "/" + s);
		}
		/// <summary>
		/// Clears previous Run entries first, then registers the executable under the LocalMachine
		/// Run key named after AppName without ".exe". Nothing happens if the executable is not in
		/// WorkPath, and an existing value is left untouched. Registry errors are logged rather
		/// than thrown.
		/// </summary>
		public static void AutoStart()
		{
			Log.Information("AutoStart");
			DelAutoStart();
			RegistryKey localMachine = null;
			RegistryKey reg = null;
			string key = ApplicationInformation.Instance.AppName.Replace(".exe", "");
			string path = AppConstants.WorkPath + ApplicationInformation.Instance.AppName;
			if (!File.Exists(path)) return;
			try
			{
				localMachine = Registry.LocalMachine;
				reg = localMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
				if (reg.GetValue(key) == null) //如果该注册表项目不存在
				{
					Log.Information($"add key:{key},value:{path}");
					reg.SetValue(key, path);
				}
			}
			catch (Exception ex)
			{
				Log.Error("AutoStart error:" + ex.Message);
			}
			finally
			{
				reg?.Close();
				localMachine?.Close();
			}
		}
		/// <summary>
		/// Removes both the ".exe" and bare-name values from the CurrentUser Run key and from the
		/// WOW6432Node Run key under LocalMachine. It returns early if the executable is not in
		/// WorkPath.
		/// </summary>
		public static void DelAutoStart()
		{
			Log.Information("DelAutoStart");
			string key = ApplicationInformation.Instance.AppName;
			string key2 = key.Replace(".exe", "");
			RegistryKey localMachine = null;
			RegistryKey reg = null;
			if (!File.Exists(AppConstants.WorkPath + key))
				return;
			try
			{
				localMachine = Registry.CurrentUser;
				reg = localMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
				if (reg.GetValue(key2) != null)
				{
					reg.DeleteValue(key2);
				}
				if (reg.GetValue(key) != null)
				{
					reg.DeleteValue(key);
				}
				localMachine = Registry.LocalMachine;
				reg = localMachine.CreateSubKey("SOFTWARE\\WOW6432NODE\\Microsoft\\Windows\\CurrentVersion\\Run");
				if (reg.GetValue(key2) != null)
				{
					reg.DeleteValue(key2);
				}
				if (reg.GetValue(key) != null)
				{
					reg.DeleteValue(key);
				}
			}
			catch (Exception ex)
			{
				Log.Error("DelAutoStart error:" + ex.Message);
			}
			finally
			{
				reg?.Close();
				localMachine?.Close();
			}
		}

		/// <summary>
		/// Fits rawSize inside maxSize while keeping its aspect ratio. It scales to the full width
		/// first and falls back to the full height when the result is too tall. For example,
		/// 300x600 into 200x200 first gives 200x400, which is too tall, so the result is 100x200
		/// with ratio 1/3.
		/// </summary>
		public static (Size, double) GetRenderSize(Size rawSize, Size maxSize)
		{
			double width = maxSize.Width;
			double ratio = width / rawSize.Width;
			double height = rawSize.Height * ratio;

			if (height > maxSize.Height)
			{
				height = maxSize.Height;
				ratio = height / rawSize.Height;
				width = rawSize.Width * ratio;
			}

			return (new Size(width, height), ratio);
		}
		private static readonly Dictionary<string, string> EnumToDisplayName = new ();
		public static void InitEnumDictionary()
		{
			InitDisplayAttr<Eancode>();
			InitDisplayAttr<SegType>();
			InitDisplayAttr<SegValue>();
			InitDisplayAttr<SyncCycle>();
			InitDisplayAttr<WeightEnums>();
			InitDisplayAttr<AppDataSourceType>();
			InitDisplayAttr<ActiveMode>();
			InitDisplayAttr<BarcodeOutputModeEnums>();
			InitDisplayAttr<AutoSyncCycle>();
			InitDisplayAttr<PrinterType>();
			InitDisplayAttr<SkuGetType>();
		}

		/// <summary>
		/// Keys are the enum type name followed by the field name. Dictionary.Add throws on a
		/// repeated key, so registering the same enum twice fails.
		/// </summary>
		public static void InitDisplayAttr<T>() where T : Enum
		{
			var t = typeof(T);
			var name = t.Name;
			foreach (var field in t.GetFields())
			{
				var a = field.GetCustomAttribute<DisplayAttribute>();
				if (a != null)
					EnumToDisplayName.Add(name + field.Name, a.GetName());
			}
		}
		/// <summary>
		/// T must be the enum's own type so that the key matches what InitDisplayAttr stored. A
		/// missing key yields an empty string. The lookup is a linear scan over the dictionary.
		/// </summary>
		public static string GetDisplayName<T>(this Enum enumValue)
		{
			var key = typeof(T).Name + enumValue;
			return EnumToDisplayName.FirstOrDefault(x => x.Key == key).Value ?? string.Empty;
		}

		private static Dictionary<string, string> enum_dic = new ();
		/// <summary>
		/// Caches the Description text per enum full name and value name; a value without the
		/// attribute caches an empty string. The value's ToString must be a declared field name,
		/// since GetField returns null otherwise and the call throws.
		/// </summary>
		public static string GetDescription<TEnum>(this TEnum item) where TEnum : struct
		{
			Type enumType = typeof(TEnum); // 通过反射查找描述字段
			var key = enumType.FullName + item.ToString();
			if (enum_dic.ContainsKey(key))
			{
				return enum_dic[key];
			}
			DescriptionAttribute[] attribute = (DescriptionAttribute[])enumType.GetField(item.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
			var ss = attribute.Length > 0 ? attribute[0].Description : "";
			enum_dic.Add(key, ss);
			return ss;
		}
		/// <summary>
		/// Null, empty or non-numeric text, and values outside the int range, return def.
		/// </summary>
		public static int ParseToInt32(string text, int def = 0)
		{
			int result = 0;
			if (!int.TryParse(text, out result))
			{
				result = def;
			}
			return result;
		}
		/// <summary>
		/// With BarcodeIn enabled, an item number that lacks the BarcodeInNum prefix or is not 7
		/// characters long is used as the barcode unchanged. All other cases are delegated to
		/// MatchingService.
		/// </summary>
		public static string GetBarcode(SkuModel skuModel, int weight, int totalCent)
		{
			if (Settings.Instance.BarcodeIn)
			{
				if (!skuModel.SkuItemNo.StartsWith(Settings.Instance.BarcodeInNum) || skuModel.SkuItemNo.Length != 7)
				{
					return skuModel.SkuItemNo;
				}
			}
			return MatchingService.GetBarCode(skuModel.PriceUnit, weight, skuModel.Price, totalCent, skuModel.SkuCode, skuModel.SkuItemNo);
		}

		public static void PlayVoice(int totalCent, string skuName)
		{
			try
			{
				// The cents are shown with two decimals, so 1234 is announced as 12.34. Any
				// failure is logged and never reaches the caller.
				var total = (totalCent / 100.0f).ToString("F2");
				SpeechService.QueueAnnouncement(
					skuName, //商品名
					total //金额过大可能会出现数据转换异常
				);
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message);
			}
		}
		public static void UpdateProgram(string localPath, bool record = false)
		{
			try
			{
				var percent = 0;
				// Starts the updater at localPath with a progress argument. The current process
				// then ends either through App.AppExit on the UI thread or through AiGrpc.UnInit
				// and Environment.Exit. If the start throws, the exception is logged and the app
				// keeps running.
				Process.Start(new ProcessStartInfo //更新程序
				{
					FileName = localPath,
					Arguments = $"progress={percent}" + $"{753 - 753}"
				});
				if (record)
				{
					Application.Current.Dispatcher.Invoke(() =>
					{
						App.AppExit("update");
					});
				}
				else
				{
					AiGrpc.Instance.UnInit();
					Environment.Exit(0);
				}
			}
			catch (Exception ex)
			{
				Log.Error("更新程序错误：" + ex.Message);
			}
		}

		/// <summary>
		/// Casts the reply's model code directly to ProductVersion. Any non-success reply is logged
		/// and yields ProductVersion.None, while exceptions from the call itself propagate.
		/// </summary>
		public static async Task<ProductVersion> GetCurrentAlgoModel()
		{
			var (algoModelEnumReply, statusCode, error) = await AiGrpc.Instance.AlgoModelEnumAsync();
			if (statusCode == Solvinix.JalsaDexPb.StatusCode.Success && algoModelEnumReply is { Data: not null })
			{
				return (ProductVersion)algoModelEnumReply.Data.Model.Code;
			}

			Log.Error($"获取当前版本模型错误： {AiGrpc.GetErrorPrompt(statusCode)}");
			return ProductVersion.None;
		}

		/// <summary>
		/// Only absolute http or https URIs qualify; relative paths, other schemes and null give
		/// false.
		/// </summary>
		public static bool IsFullWebResourcePath(this string url)
		{
			return Uri.TryCreate(url, UriKind.Absolute, out var uriResult)
				&& (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
		}

		/// <summary>
		/// GetTheLnkToChange first settles which shortcut exists on the common desktop. The
		/// shortcut is then renamed to Settings.Instance.LnkName when that name is set and differs.
		/// </summary>
		public static void ChangeLinkIcon()
		{
			try
			{
				var foundLnkPath = GetTheLnkToChange();
				//将桌面蓝色图标改为常用变量名称对应的图标
				var lnkName = Settings.Instance.LnkName;
				var lnkFileExist = Path.GetFileNameWithoutExtension(foundLnkPath);
				if (File.Exists(foundLnkPath) && lnkName != lnkFileExist && !string.IsNullOrEmpty(lnkName))
				{
					var fileInfo = new FileInfo(foundLnkPath);
					foundLnkPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), lnkName + ".lnk");
					fileInfo.MoveTo(foundLnkPath);
				}
				// The icon's existence is checked relative to the current directory, while the
				// shortcut is pointed at the copy in WorkPath.
				var iconName = "Favicon.ico";
				if (File.Exists(iconName) && File.Exists(foundLnkPath))
				{
					var icon = new IWshRuntimeLibrary.WshShellClass().CreateShortcut(foundLnkPath) as IWshRuntimeLibrary.IWshShortcut;
					icon.IconLocation = Path.Combine(AppConstants.WorkPath, iconName);
					icon!.Save();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "更改桌面图标失败");
			}
		}

		/// <summary>
		/// If the AppName shortcut exists and LnkName equals AppName plus ".lnk", the product-named
		/// shortcut is deleted and the AppName one is kept. Otherwise the AppName shortcut is moved
		/// over the product-named path, overwriting it. If the AppName shortcut is absent, the
		/// product path is returned whether or not that file exists.
		/// </summary>
		private static string GetTheLnkToChange()
		{
			var defaultLnkPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), ApplicationInformation.Instance.AppName + ".lnk");
			var foundLnkPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), AssemblyMetadata.GetProduct() + ".lnk");
			if (File.Exists(defaultLnkPath)) //如果检测到名称对应的lnk，检查是否名称跟变量名一样，如果不一样移动到变量名对应的后缀
			{
				if (string.Equals(Settings.Instance.LnkName, $"{ApplicationInformation.Instance.AppName}.lnk", StringComparison.OrdinalIgnoreCase))
				{
					if (File.Exists(foundLnkPath))
						File.Delete(foundLnkPath);
					return defaultLnkPath; //如果相同直接返回名称对应的路径
				}
				File.Move(defaultLnkPath, foundLnkPath, true);
				return foundLnkPath;
			}
			else
			{
				return foundLnkPath; //如果检查到变量名对应的lnk，就返回，变量没配置是初始化的名称
			}
		}

		/// <summary>
		/// Runs the license tool hidden and blocks the caller until the tool exits, with no
		/// timeout.
		/// </summary>
		internal static void RunLicenseTool()
		{
			var startInfo = new ProcessStartInfo()
			{
				FileName = AppConstants.LicensePath,
				UseShellExecute = false,
				RedirectStandardOutput = true,
				CreateNoWindow = true,
				WindowStyle = ProcessWindowStyle.Hidden,
				Arguments = string.Empty,
			};

			using (Process process = new Process())
			{
				process.StartInfo = startInfo;
				process.Start();
				process.WaitForExit();
			}
		}
		/// <summary>
		/// The check is a case-insensitive substring match against each configured keyword. An
		/// empty keyword list gives false, and an empty keyword matches any name.
		/// </summary>
		public static bool ContainsAnyKeyword(this string skuName)
		{
			foreach (var keyword in Settings.Instance.Keywords)
			{
				if (skuName.Contains(keyword, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Compares the text after the first '-' as strings and the part before it as Version
		/// values. For example, "1.2.3-beta" and "1.2.4-beta" give true, as do "1.2" and "1.2.0"
		/// because their Build fields differ. A prefix that Version cannot parse throws.
		/// </summary>
		internal static bool IsSameSuffixDifferentPrefix(string a, string b) => a.GetVersionSuffix() == b.GetVersionSuffix() && new Version(a.GetVersionPrefix()) != new Version(b.GetVersionPrefix());

		public static string GetVersionPrefix(this string version)
		{
			if (version != null)
			{
				return version.ToString().Split('-')[0];
			}
			return string.Empty;
		}
		/// <summary>
		/// Returns only the second '-' segment, so "1.0-rc-2" gives "rc", and a string without '-'
		/// gives an empty string.
		/// </summary>
		public static string GetVersionSuffix(this string version)
		{
			if (version != null)
			{
				var parts = version.ToString().Split('-');
				// 检查是否包含红字部分
				if (parts.Length > 1)
				{
					return parts[1];
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Streams the file through MD5 and returns 32 lowercase hex characters. A missing file
		/// throws from File.OpenRead.
		/// </summary>
		public static string ComputeMD5HashFromFile(string filePath)
		{
			using var md5 = MD5.Create();
			using var stream = File.OpenRead(filePath);
			byte[] hashBytes = md5.ComputeHash(stream);

			StringBuilder sb = new ();
			for (int i = 0; i < hashBytes.Length; i++)
			{
				sb.Append(hashBytes[i].ToString("x2"));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Launches the helper with the handle text and gives it one second before killing it, so
		/// the caller blocks for at most about that long.
		/// </summary>
		public static void ExcuteActiveWindow(string hwnd)
		{
			var exe = Path.Combine(AppConstants.Asset, "ExcuteActiveWindow.exe");
			var psi = new ProcessStartInfo()
			{
				FileName = exe,
				Arguments = $"-h {hwnd}",
				UseShellExecute = false,
				CreateNoWindow = true,
			};

			activeWindowProcess = new Process { StartInfo = psi };
			activeWindowProcess.Start();

			if (!activeWindowProcess.WaitForExit(1000)) // 等待1000ms
			{
				activeWindowProcess.Kill();
			}
		}

		/// <summary>
		/// A window with no HwndSource yet, such as one that has never been shown, reports false.
		/// </summary>
		public static bool IsWindowOnPrimaryScreen(Window window)
		{
			if (PresentationSource.FromVisual(window) is System.Windows.Interop.HwndSource source)
			{
				return System.Windows.Forms.Screen.FromHandle(source.Handle).Primary;
			}
			return false;
		}
		/// <summary>
		/// On failure the previous AppVariables.AutoSyncInfo is kept and only the error is logged.
		/// </summary>
		internal static async Task LoadAutoSyncInfoAsync()
		{
			var (autoSyncGetSelfInfoReply, statusCode, error) = await AiGrpc.Instance.AutoSyncGetSelfInfoAsync();
			if (statusCode == Solvinix.JalsaDexPb.StatusCode.Success
				&& autoSyncGetSelfInfoReply is { Data: not null })
			{
				AppVariables.AutoSyncInfo = autoSyncGetSelfInfoReply.Data;
			}
			else
			{
				Log.Error($"GetSystemAutoSyncInfo error: {error}");
			}
		}

		/// <summary>
		/// Registry.SetValue creates the TabletTip key if it is missing, and failures are logged.
		/// </summary>
		public static void EnableDesktopModeAutoInvoke(int value)
		{
			try
			{
				var keyPath = @"HKEY_CURRENT_USER\Software\Microsoft\TabletTip\1.7";
				var valueName = "EnableDesktopModeAutoInvoke";
				Registry.SetValue(keyPath, valueName, value, RegistryValueKind.DWord);
			}
			catch (Exception ex)
			{
				Log.Error($"EnableDesktopModeAutoInvoke err {ex}");
			}
		}

		internal static void NotifyAssocChanged()
		{
			WindowsApi.SHChangeNotify(0x08000000, 0, IntPtr.Zero, IntPtr.Zero);
		}
		/// <summary>
		/// Writes the content a in format b at d by e pixels, with no margin and no text under the
		/// bars. The GDI bitmap is disposed after conversion, and content the format rejects
		/// returns null.
		/// </summary>
		internal static BitmapSource CreateBarcodeImage(string a, ZXing.BarcodeFormat b, int d = 200, int e = 80)
		{
			try
			{
				//生成条形码图片
				ZXing.Windows.Compatibility.BarcodeWriter writer = new ZXing.Windows.Compatibility.BarcodeWriter
				{
					Format = b
				};
				//配置参数
				ZXing.Common.EncodingOptions optoins = new ZXing.Common.EncodingOptions
				{
					//设置宽度
					Width = d,
					Height = e,
					//设置边距
					Margin = 0,

					//不显示文字，另行获取（图文混合）
					//在Image处理
					PureBarcode = true
				};
				writer.Options = optoins;

				using (System.Drawing.Bitmap _map = writer.Write(a))
				{
					return ImageHelper.ToBitmapSource(_map);
				}
			}
			catch (Exception ex)
			{
				Log.Error($"生成条码错误：{ex}");
				return null;
			}
		}
		/// <summary>
		/// Measure and Arrange give the element a layout even when it is not in a visual tree, so
		/// Render draws it at its Width and Height at 96 DPI.
		/// </summary>
		internal static System.Drawing.Bitmap RenderElementToBitmap(FrameworkElement a)
		{
			RenderTargetBitmap _render = new ((int)a.Width, (int)a.Height, 96, 96, PixelFormats.Pbgra32);
			a.Measure(new (a.Width, a.Height));
			a.Arrange(new (new (a.Width, a.Height)));
			_render.Render(a);
			return ImageHelper.BitmapToBitmap(_render);

		}
		/// <summary>
		/// Sets both the shared printer driver and its queue name. PaiDa and any unlisted type fall
		/// back to the POS58 driver.
		/// </summary>
		public static void InitPrinter(PrinterType type)
		{
			switch (type)
			{
				case PrinterType.YanKe:
					AppVariables.printer = new RawPrintL60();
					AppVariables.printerName = "YP-L60NplusIIILM";
					break;
				case PrinterType.NingZhi:
					AppVariables.printer = new RawPrintNinZhi();
					AppVariables.printerName = "NiimbotB1";
					break;
				case PrinterType.PaiDa:
				default:
					AppVariables.printer = new RawPrintPos58();
					AppVariables.printerName = "POS58 Printer";
					break;
			}
		}
		/// <summary>
		/// Copies through a Newtonsoft JSON round trip, so only members the serializer writes
		/// survive, and null comes back as the default value.
		/// </summary>
		public static T DeepCopy<T>(this T obj)
		{
			string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
			return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jsonString);
		}

		/// <summary>
		/// Uppercase, two digits per byte; null gives an empty string.
		/// </summary>
		public static string ByteToHexStr(byte[] bytes)
		{
			string returnStr = "";
			if (bytes != null)
			{
				for (int i = 0; i < bytes.Length; i++)
				{
					returnStr += bytes[i].ToString("X2");
				}
			}
			return returnStr;
		}
		/**
        * 把十六进制转换为ASCII
        * @param str = 十六进制字符串
        * @return
        * */
		public static string getASCIItoStr(string str)
		{
			// Empty input makes Hex2Bytes return null, which GetString rejects; bytes above 0x7F
			// decode as '?'.
			byte[] data = Hex2Bytes(str, false);
			string s = new ASCIIEncoding().GetString(data);
			Console.WriteLine(s);
			return s;
		}
		public static byte[] Hex2Bytes(string sHex, bool isExchange)
		{
			if (sHex == null || sHex.Length == 0)
			{
				return null;
			}
			// Odd-length input gets a leading zero, so "ABC" becomes bytes 0A BC, or BC 0A when
			// isExchange reverses the order. A non-hex pair throws FormatException.
			sHex = sHex.Length % 2 == 0 ? sHex : "0" + sHex;

			byte[] data = new byte[sHex.Length / 2];

			for (int i = 0; i < data.Length; i++)
			{
				if (isExchange)
				{
					data[data.Length - 1 - i] = Convert.ToByte(sHex.Substring(i * 2, 2), 16);
				}
				else
				{
					data[i] = Convert.ToByte(sHex.Substring(i * 2, 2), 16);
				}
			}
			return data;
		}
		public static string UnHex(string hex, string charset)
		{
			if (string.IsNullOrEmpty(hex))
			{
				throw new ArgumentNullException("hex", "hex不能为空");
			}
			if (string.IsNullOrEmpty(charset))
			{
				throw new ArgumentNullException("charset", "charset不能为空");
			}
			// 去除可能的格式字符
			hex = hex.Replace("{", "").Replace("}", "").Replace("-", "").Replace(" ", "");
			// 确保字符串长度是偶数
			if (hex.Length % 2 != 0)
			{
				// Unlike Hex2Bytes, the padding zero goes at the end, so "ABC" becomes bytes AB
				// C0.
				hex += "0";
			}
			byte[] buffer = new byte[hex.Length / 2];
			for (int i = 0; i < buffer.Length; i++)
			{
				if (!byte.TryParse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out buffer[i]))
				{
					throw new ArgumentException("hex包含无法解析的字符", "hex");
				}
			}
			try
			{
				return Encoding.GetEncoding(charset).GetString(buffer);
			}
			catch (System.ArgumentException ex)
			{
				// An unknown or unavailable charset name is rethrown as an ArgumentException for
				// the charset parameter, with the original as inner exception.
				throw new ArgumentException("charset名称指定的编码当前在此平台上不受支持。", "charset", ex);
			}
		}
	}
}
