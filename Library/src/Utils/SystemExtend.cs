/*
 * Static helpers for the application: folders under the base directory that are created on demand,
 * a cached check for running inside the DEVENV process, a port-in-use probe, a thread factory that
 * carries the DevExpress skin settings over, and invariant-culture formatting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using DevExpress.LookAndFeel;
using DevExpress.UserSkins;
using System.Diagnostics;
using System.Windows.Forms;
namespace Library.Utils
{
	public static class SystemExtend
	{
		public static string ApplicationPath
		{
			get
			{
				string str = AppDomain.CurrentDomain.BaseDirectory;

				// Ensures a single trailing backslash, so the folder helpers below can append
				// names directly.
				if (str.EndsWith("\\", StringComparison.Ordinal))
				{
					return str;
				}

				return Format("{0}\\", str);
			}
		}

		/// <summary>
		/// Builds ApplicationPath, foldName and a trailing backslash, and creates the folder when
		/// it is missing, so each call touches the file system.
		/// </summary>
		public static string GetApplicationFold(string foldName)
		{
			string str = Format("{0}{1}\\", ApplicationPath, foldName);

			if (!Directory.Exists(str))
			{
				Directory.CreateDirectory(str);
			}
			return str;
		}

		public static string TempPath
		{
			get
			{
				return GetApplicationFold("Temp");
			}
		}

		/// <summary>
		/// Unlike MyCombineFile, this treats the combined path itself as a directory and creates
		/// it.
		/// </summary>
		public static string MyCombinePath(this string path1, string path2)
		{
			string path = System.IO.Path.Combine(path1, path2);

			if(!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			return path;
		}

		/// <summary>
		/// Creates only the parent directory of the combined path; the file itself is not created.
		/// </summary>
		public static string MyCombineFile(this string path1, string path2)
		{
			string path = System.IO.Path.Combine(path1, path2);

			var fi = new FileInfo(path);
			
			if(!fi.Directory.Exists)
			{
				fi.Directory.Create();
			}

			return path;
		}

		/// <summary>
		/// Determine the assembly is in DEVENV or not.
		/// </summary>
		/// <value></value>
		[SuppressMessage("Microsoft.Security",
			"CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
		public static bool IsDesignTime
		{
			get
			{
				// The process name is read once and cached in _IsDesignTime for every later call.
				if(!_IsDesignTime.HasValue)
				{
					_IsDesignTime = (Process.GetCurrentProcess().ProcessName.ToUpperInvariant() == "DEVENV");
				}
				return _IsDesignTime.Value;
			}
		}

		// Designtime 
		private static bool? _IsDesignTime;

		/// <summary>
		/// 指定端口是否已被占用
		/// </summary>
		/// <param name="portBeCheck"></param>
		/// <returns></returns>
		public static bool IsProcessRunning(int portBeCheck)
		{
			try
			{
				// A random channel name avoids clashes with names already registered. Any failure
				// to open or register the channel, not only a busy port, reports true.
				IDictionary props = new Hashtable();
				props.Add("name", Guid.NewGuid().ToString("N"));
				props.Add("port", portBeCheck);
				IChannel channel = new TcpServerChannel(props, new BinaryServerFormatterSinkProvider());
				ChannelServices.RegisterChannel(channel, false);
				// On success the channel stays registered and holds the port, so a later call for
				// the same port reports true.
				return false;
			}
			catch(Exception)
			{
				return true;
			}
		}

		/// <summary>
		/// 创建支持 DevExpress LookAndFeel皮肤的线程
		/// </summary>
		/// <param name="name">线程名字</param>
		public static Thread CreateThread(string name,ThreadStart start)
		{
			//在主线程上取得Skin信息
			
			bool useWindowsXPTheme = UserLookAndFeel.Default.UseWindowsXPTheme;

			bool useDefaultLookAndFeel = UserLookAndFeel.Default.UseDefaultLookAndFeel;

			LookAndFeelStyle style = UserLookAndFeel.Default.Style;

			string skinName = UserLookAndFeel.Default.SkinName;


			// The new thread registers the Office skins and applies the captured style before
			// start runs, so the forms it creates match the caller's look. As a background thread,
			// it doesn't keep the process alive.
			return new Thread(
				//先设置Skin信息，然后重新执行用户里代码
				() =>
					{
						OfficeSkins.Register();
						UserLookAndFeel.Default.Style = style;
						UserLookAndFeel.Default.UseDefaultLookAndFeel = useDefaultLookAndFeel;
						UserLookAndFeel.Default.UseWindowsXPTheme = useWindowsXPTheme;
						UserLookAndFeel.Default.SkinName = skinName;


						start();
				
					}
				)

				{
					IsBackground = true,
					Name = name,
					CurrentCulture = Application.CurrentCulture,
					CurrentUICulture = Application.CurrentCulture
				};

			

		}


		/// <summary>

		///Formats the value of the specified <see cref="T:System.Object"/> using the specified format and <see cref="T:System.IFormatProvider"/>.

		///</summary>

		///

		///<returns>

		///The value of the <paramref name="args"/> formatted using the <paramref name="format"/> and <paramref name="provider"/>.

		///</returns>

		///

		///<param name="format">A <see cref="T:System.String"/> containing format specifications. </param>

		///<param name="args">An <see cref="T:System.Object"/> to format.</param>

		[SuppressMessage("Microsoft.Naming",
			"CA1719:ParameterNamesShouldNotMatchMemberNames",
			MessageId = "0#")]
		public static string Format(this string format, params object[] args)
		{
			// The invariant culture keeps numbers and dates in the output the same on every
			// machine.
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}


		/// <summary>
		/// 生成Guid值
		/// </summary>
		/// <returns></returns>
		public static string NewGuid()
		{
			// The "N" format gives 32 hex digits with no hyphens or braces.
			return Guid.NewGuid().ToString("N",CultureInfo.InvariantCulture);
		}
	}
}
