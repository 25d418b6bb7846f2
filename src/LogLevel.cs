public enum LogLevel
{
	Debug,
	Error
}
