using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Configuration;
using App.Strings;

namespace Startup
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0"), DebuggerNonUserCode]
	internal class LocalizedStrings
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		internal LocalizedStrings()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(LocalizedStrings.resourceMan, null))
				{
					global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager("A.h", typeof(LocalizedStrings).Assembly);
					LocalizedStrings.resourceMan = resourceManager;
				}
				return LocalizedStrings.resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return LocalizedStrings.resourceCulture;
			}
			set
			{
				LocalizedStrings.resourceCulture = value;
			}
		}

		internal static string LocalizedText01()
		{
			return LocalizedStrings.ResourceManager.GetString(StringTable.GetString615(), LocalizedStrings.resourceCulture);
		}

		internal static string LocalizedText02()
		{
			return LocalizedStrings.ResourceManager.GetString(StringTable.GetString616(), LocalizedStrings.resourceCulture);
		}

		internal static string LocalizedText03()
		{
			return LocalizedStrings.ResourceManager.GetString(StringTable.GetString617(), LocalizedStrings.resourceCulture);
		}

		internal static string LocalizedText04()
		{
			return LocalizedStrings.ResourceManager.GetString(StringTable.GetString618(), LocalizedStrings.resourceCulture);
		}

		internal static string LocalizedText05()
		{
			return LocalizedStrings.ResourceManager.GetString(StringTable.GetString619(), LocalizedStrings.resourceCulture);
		}

		internal static string LocalizedText06()
		{
			return LocalizedStrings.ResourceManager.GetString(StringTable.GetString620(), LocalizedStrings.resourceCulture);
		}

		internal static string LocalizedText07()
		{
			return LocalizedStrings.ResourceManager.GetString(StringTable.GetString621(), LocalizedStrings.resourceCulture);
		}

		internal static string LocalizedText08()
		{
			return LocalizedStrings.ResourceManager.GetString(StringTable.GetString622(), LocalizedStrings.resourceCulture);
		}

		internal static string LocalizedText09()
		{
			return LocalizedStrings.ResourceManager.GetString(StringTable.GetString623(), LocalizedStrings.resourceCulture);
		}

		internal static string LocalizedText10()
		{
			return LocalizedStrings.ResourceManager.GetString(StringTable.GetString624(), LocalizedStrings.resourceCulture);
		}

		internal static string LocalizedText11()
		{
			return LocalizedStrings.ResourceManager.GetString(StringTable.GetString625(), LocalizedStrings.resourceCulture);
		}

		internal static string LocalizedText12()
		{
			return LocalizedStrings.ResourceManager.GetString(StringTable.GetString626(), LocalizedStrings.resourceCulture);
		}
	}
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.6.0.0")]
    internal sealed class AppSettings : ApplicationSettingsBase
    {

        public static AppSettings Instance()
        {
            return AppSettings.defaultInstance;
        }

        private static AppSettings defaultInstance = (AppSettings)SettingsBase.Synchronized(new AppSettings());
    }
}
