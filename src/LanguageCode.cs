// The languages; each name is the prefix of its table Resources/Languages/<code>_<sheet>
public enum LanguageCode
{
	EN,
}
