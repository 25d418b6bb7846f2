public enum ResponseCode : byte
{
	Ok = 0,
	Refused = 3
}
