using System;
using Xunit;

public class WireFormatTests
{
	[Fact]
	public void TypedValuesGoThroughBase64()
	{
		DateTime when = new DateTime(2021, 3, 4, 5, 6, 7);
		BinaryBuffer buffer = new BinaryBuffer();
		buffer.WriteInt32(-42);
		buffer.WriteUInt16(65000);
		buffer.WriteInt64(long.MinValue);
		buffer.WriteBool(true);
		buffer.WriteByte(200);
		buffer.WriteDateTime(when);
		buffer.WriteString("Zoë");
		// Null and empty strings are written differently and come back as null and as empty.
		buffer.WriteString(null);
		buffer.WriteString(string.Empty);
		// Values must be read back in the order they were written.
		BinaryBuffer read = new BinaryBuffer(buffer.ToBase64());
		Assert.Equal(-42, read.ReadInt32());
		Assert.Equal(65000, read.ReadUInt16());
		Assert.Equal(long.MinValue, read.ReadInt64());
		Assert.True(read.ReadBool());
		// PeekByte(0) reads the next byte without moving, so ReadByte still returns 200.
		Assert.Equal(200, read.PeekByte(0));
		Assert.Equal(200, read.ReadByte());
		Assert.Equal(when, read.ReadDateTime());
		Assert.Equal("Zoë", read.ReadString());
		Assert.Null(read.ReadString());
		Assert.Equal(string.Empty, read.ReadString());
		// Every written value was read, so nothing is left over.
		Assert.True(read.IsAtEnd());
	}

	[Fact]
	public void IsValidBase64TakesOnlyWhatTheCodecMade()
	{
		// Even an empty buffer goes through the codec, so its Base64 counts as valid.
		Assert.True(BinaryBuffer.IsValidBase64(new BinaryBuffer().ToBase64()));
		Assert.False(BinaryBuffer.IsValidBase64("not base64!"));
		// Base64 of bytes the codec did not make is refused, as is null, without throwing.
		Assert.False(BinaryBuffer.IsValidBase64(Convert.ToBase64String(new byte[] { 1, 2, 3, 4, 5 })));
		Assert.False(BinaryBuffer.IsValidBase64(null));
	}

	[Theory]
	[InlineData(0, 100001)]
	[InlineData(5, 100007)]
	public void RequestBufferReadsBackItsHeader(int variant, int formatCode)
	{
		RequestBuffer request = new RequestBuffer(RequestKind.Renew, variant);
		request.WriteString("body");
		// The header comes back first, then the body written after it.
		RequestBuffer read = new RequestBuffer(request.ToBytes());
		Assert.Equal(formatCode, read.GetFormatCode());
		Assert.Equal(RequestKind.Renew, read.GetRequestType());
		Assert.Equal(variant, read.GetVariant());
		Assert.Equal("body", read.ReadString());
	}

	[Fact]
	public void ResponseBufferReadsBackItsStatus()
	{
		ResponseBuffer response = new ResponseBuffer(ResponseCode.Ok);
		response.WriteString("record");
		ResponseBuffer read = new ResponseBuffer(response.ToBase64());
		Assert.Equal(ResponseCode.Ok, read.GetStatus());
		Assert.Equal("record", read.ReadString());
	}

	[Fact]
	public void ProductRegistrationDataGoesThroughABuffer()
	{
		ProductRegistrationData data = new ProductRegistrationData();
		data.VersionMajor(1);
		data.VersionMinor(2);
		data.VersionBuild(3);
		data.ProductName("machine");
		data.CustomerName("name");
		data.CustomerEmail("mail");
		data.StartDate(new DateTime(2020, 1, 2));
		data.EndDate(new DateTime(2020, 3, 4));
		data.LicenseCode("code");
		data.IsTrial(true);
		data.UserCount(7);
		data.ProductCode("ABCD1234");
		BinaryBuffer buffer = new BinaryBuffer();
		data.WriteTo(buffer);
		ProductRegistrationData read = new ProductRegistrationData();
		read.ReadFrom(new BinaryBuffer(buffer.ToBytes()));
		// One comparison of all twelve fields, so any field read out of order fails it.
		Assert.Equal(new object[] { 1, 2, 3, "machine", "name", "mail", new DateTime(2020, 1, 2), new DateTime(2020, 3, 4), "code", true, 7, "ABCD1234" },
			new object[] { read.VersionMajor(), read.VersionMinor(), read.VersionBuild(), read.ProductName(), read.CustomerName(), read.CustomerEmail(), read.StartDate(), read.EndDate(), read.LicenseCode(), read.IsTrial(), read.UserCount(), read.ProductCode() });
		// An eight-character code prints as two groups of four joined by "<-->".
		Assert.Equal("ABCD<-->1234", read.FormattedProductCode());
		read.ProductCode("ABC");
		// A three-character code gives an empty string, not a partial format.
		Assert.Equal(string.Empty, read.FormattedProductCode());
	}
}
