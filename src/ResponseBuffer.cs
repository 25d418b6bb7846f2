/// <summary>
/// Carries a response code as the buffer's first byte: one constructor writes it, and the base64
/// constructor reads it back into status.
/// </summary>
public sealed class ResponseBuffer : BinaryBuffer
{
	private ResponseCode status;

	public ResponseBuffer(ResponseCode code)
		: base()
	{
		SetStatus(code);
		WriteByte((byte)code);
	}

	public ResponseBuffer(string base64)
		: base(base64)
	{
		SetStatus((ResponseCode)ReadByte());
	}

	public ResponseCode GetStatus()
	{
		return status;
	}

	public void SetStatus(ResponseCode value)
	{
		status = value;
	}
}
