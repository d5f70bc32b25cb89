/*
 * Checks ResourceLocator lookups and language changes. An empty or null key gives null, a lookup
 * follows the language set last, and the change event fires only for defined languages. The
 * current language and UI culture are process-wide, so each case sets the language it needs first.
 */
using System.Globalization;
using Keysight.Wfe.Resources;
using Xunit;

namespace Keysight.Wfe.Tests
{
	public class ResourceLocatorTests
	{
		[Fact]
		public void GetStringWithEmptyKeyGivesNull()
		{
			// The failure is logged through ReleaseTrace under eApplication/eFailAction.
			Assert.Null(ResourceLocator.GetString(""));
			// Null is handled the same way as an empty key.
			Assert.Null(ResourceLocator.GetString(null));
		}

		[Fact]
		public void GetStringFollowsTheLanguage()
		{
			ResourceLocator.ChangeLanguage(enumLanguages.eEnglish);
			Assert.Equal("Hello", ResourceLocator.GetString("Hello"));
			ResourceLocator.ChangeLanguage(enumLanguages.eGerman);
			Assert.Equal("Hallo", ResourceLocator.GetString("Hello"));
			// zh-CHS falls back to the zh satellite.
			ResourceLocator.ChangeLanguage(enumLanguages.eChineseSimplified);
			Assert.Equal("你好", ResourceLocator.GetString("Hello"));
		}

		[Fact]
		public void ChangeLanguageNotifiesOnlyKnownLanguages()
		{
			int nHeard = 0;
			enumLanguages eHeard = enumLanguages.eEnglish;
			// The handler records how many notifications arrived and the last language seen.
			LanguageChange oHandler = delegate(enumLanguages eLang) { nHeard++; eHeard = eLang; };
			ResourceLocator.NotifyLanguageChange += oHandler;
			try
			{
				ResourceLocator.ChangeLanguage(enumLanguages.eFrench);
				Assert.Equal(1, nHeard);
				Assert.Equal(enumLanguages.eFrench, eHeard);
				// eFrench sets the UI culture to fr-FR.
				Assert.Equal("fr-FR", CultureInfo.CurrentUICulture.Name);

				// 99 is not a defined enumLanguages value: no notification is raised and the
				// culture stays fr-FR.
				ResourceLocator.ChangeLanguage((enumLanguages)99);
				Assert.Equal(1, nHeard);
				Assert.Equal("fr-FR", CultureInfo.CurrentUICulture.Name);
			}
			finally
			{
				// Unsubscribing in finally keeps the static event from calling this handler in
				// later tests.
				ResourceLocator.NotifyLanguageChange -= oHandler;
			}
		}
	}
}
