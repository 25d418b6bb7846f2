public enum ResponseCode : byte
{
	Ok = 0
}
