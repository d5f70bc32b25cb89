/*
 * Reads localized strings from one embedded resource set and switches the current thread's UI
 * culture, which decides the satellite resources those reads use. ChangeLanguage sets the culture
 * for a known language, then raises the event. GetString reads through a single shared
 * ResourceManager that the static constructor builds once.
 */
using System.Resources;
using System.Threading;
using System.Reflection;
using Keysight.Wfe.Diagnostic;

namespace Keysight.Wfe.Resources
{
	public delegate void LanguageChange (enumLanguages newLanguage);
	
	public class ResourceLocator {
		private static readonly ResourceLocator _ResourceLocator;
		/// <summary>
		/// Backing delegate for NotifyLanguageChange; it stays null until a handler subscribes.
		/// </summary>
		private static event LanguageChange _notifyLanguageChange;
		private static ResourceManager _oRM;

		/// <summary>
		/// Subscribers hear of each language that ChangeLanguage applies.
		/// </summary>
		public static event LanguageChange NotifyLanguageChange
		{
			add { _notifyLanguageChange += value; }
			remove { _notifyLanguageChange -= value; }
		}

		static ResourceLocator ()
		{
			_ResourceLocator = new ResourceLocator();
			// Lookups resolve this base name against the assembly defining this type.
			_oRM = new ResourceManager ( "Keysight.WFE.Resources.Strings", Assembly.GetAssembly(typeof(ResourceLocator)) );
		}

		public static void ChangeLanguage (enumLanguages eLang)
		{
			bool bNotify = true;
			switch (eLang)
			{
				case enumLanguages.eEnglish:
					Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");	
					break;
				case enumLanguages.eFrench:
					Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("fr-FR");
					break;
				case enumLanguages.eGerman:
					Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
					break;
				case enumLanguages.eJapanese:
					Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");
					break;
				case enumLanguages.eKorean:
					Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ko-KR");
					break;
				case enumLanguages.eChineseSimplified:
					Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh-CHS");
					break;
				case enumLanguages.eRussian:
					Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ru-RU");
					break;
				// Every declared language has a case, so only out-of-range values cast to the enum
				// land here: culture unchanged, no event.
				default:
					bNotify = false;
					break;
			}

			// Handlers run synchronously on the calling thread after its culture is set.
			if (bNotify && _notifyLanguageChange != null) _notifyLanguageChange (eLang);

		}
 
		public static string GetString(string key)
		{
			// A null or empty key is traced as a failed action and yields null instead of reaching
			// the ResourceManager.
			if ( string.IsNullOrEmpty(key) ) 
			{
				ReleaseTrace.WriteLine(enumModuleType.eApplication, enumEventType.eFailAction, "Calling GetString with null key ");
				return null;
			}
			else
				return _oRM.GetString(key);
		}		
	}
}
