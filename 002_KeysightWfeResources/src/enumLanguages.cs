/*
 * Languages that ChangeLanguage maps to a UI culture and reports to subscribers.
 */
namespace Keysight.Wfe.Resources
{
	public enum enumLanguages
	{
		eEnglish,
		eFrench,
		eGerman,
		eRussian,
		eJapanese,
		eKorean,	
		eChineseSimplified,
	}
}
