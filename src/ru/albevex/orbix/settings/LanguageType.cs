/*
 * Two languages; English is the zero default value.
 */
namespace ru.albevex.orbix.settings{
	public enum LanguageType{
		English,
		Russian
	}
}
