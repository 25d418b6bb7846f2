public enum RequestKind : byte
{
	Activate,
	Register,
	Renew,
	UpdateOwner
}
