public enum LicenseType
{
	Full,
	Trial,
	Expire
}
