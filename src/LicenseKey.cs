using System;
using System.Collections;

public sealed class LicenseKey
{
    public ushort GetProductId()
    {
        return this.productId;
    }

    public void SetProductId(ushort value)
    {
        this.productId = value;
    }

    public int GetSerialNumber()
    {
        return this.serialNumber;
    }

    public void SetSerialNumber(int value)
    {
        this.serialNumber = value;
    }

    public LicenseType GetLicenseType()
    {
        return this.licenseType;
    }

    public void SetLicenseType(LicenseType value)
    {
        this.licenseType = value;
    }

    public int GetUseCount()
    {
        return this.useCount;
    }

    private void SetUseCount(int value)
    {
        this.useCount = value;
    }

    public DateTime GetIssueDate()
    {
        return this.issueDate;
    }

    public void SetIssueDate(DateTime value)
    {
        this.issueDate = value;
    }

    public string Key()
    {
        return this.key;
    }

    private void Key(string value)
    {
        this.key = value;
    }

    /// <summary>
    /// 10 bytes are 80 bits, read as 16 five-bit groups. BitArray takes each byte least significant
    /// bit first, and each group is built most significant bit first. Five bits reach only index
    /// 31, so the last two alphabet characters are never emitted.
    /// </summary>
    public string BuildKey()
    {
        byte[] keyBytes = this.CreateKeyBytes();
        this.ApplyXorMask(keyBytes);
        BitArray bitArray = new BitArray(keyBytes);
        string result = string.Empty;
        int bitIndex = 0;
        int charIndex = 0;
        while (charIndex < 16)
        {
            int value = 0;
            for (int i = 0; i < 5; i++)
            {
                value *= 2;
                value += (bitArray[bitIndex++] ? 1 : 0);
            }
            result += "23456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(value, 1);
            charIndex++;
        }
        return result;
    }

    /// <summary>
    /// This reverses BuildKey. Character i fills bits i*5 to i*5+4, with its lowest bit at i*5+4.
    /// The lookup is case-sensitive, and Key is stored before the checksum is tested.
    /// </summary>
    public bool TryLoadKey(string keyText)
    {
        if (keyText.Length != 16)
        {
            return false;
        }
        BitArray bitArray = new BitArray(80);
        int bitIndex = 0;
        for (int i = 0; i < 16; i++)
        {
            bitIndex = i * 5 + 4;
            int value = "23456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(keyText.Substring(i, 1));
            if (value < 0)
            {
                return false;
            }
            for (int j = 0; j < 5; j++)
            {
                bitArray[bitIndex--] = ((value & 1) == 1);
                value /= 2;
            }
        }
        byte[] keyBytes = new byte[10];
        bitArray.CopyTo(keyBytes, 0);
        this.ApplyXorMask(keyBytes);
        this.Key(keyText);
        return this.DecodeKeyBytes(keyBytes);
    }

    private byte[] CreateKeyBytes()
    {
        byte[] keyBytes = new byte[10];
        // Layout: bytes 0-1 hold the product id with 0x8000 marking Full, bytes 2-3 are zero,
        // bytes 4-7 hold the serial, byte 8 is 0xFF and byte 9 is the checksum. A product id above
        // 32767 would be decoded as Full.
        Array.Copy(BitConverter.GetBytes((ushort)(this.GetProductId() | ((this.GetLicenseType() == LicenseType.Full) ? 32768 : 0))), 0, keyBytes, 0, 2);
        Array.Copy(BitConverter.GetBytes(this.GetSerialNumber()), 0, keyBytes, 4, 4);
        keyBytes[8] = byte.MaxValue;
        byte checksum = 0;
        // Byte sum of bytes 0-8, wrapping at 256: 1+5+255 = 261 stores 5.
        for (int i = 0; i < keyBytes.Length - 1; i++)
        {
            checksum += keyBytes[i];
        }
        keyBytes[9] = checksum;
        return keyBytes;
    }

    private bool DecodeKeyBytes(byte[] keyBytes)
    {
        byte checksum = 0;
        for (int i = 0; i < keyBytes.Length - 1; i++)
        {
            checksum += keyBytes[i];
        }
        if (checksum != keyBytes[9])
        {
            return false;
        }
        // Any other byte 8 selects a second layout with the product id in byte 8 and the use count
        // in byte 0. BuildKey never writes this layout.
        if (keyBytes[8] == 255)
        {
            short header = BitConverter.ToInt16(keyBytes, 0);
            this.SetProductId((ushort)((int)header & 32767));
            this.SetSerialNumber(BitConverter.ToInt32(keyBytes, 4));
            this.SetLicenseType(((int)header & 32768) != 0 ? LicenseType.Full : LicenseType.Trial);
        }
        else
        {
            this.SetProductId((ushort)keyBytes[8]);
            this.SetUseCount((int)keyBytes[0]);
            this.SetLicenseType(LicenseType.Expire);
        }
        return true;
    }

    /// <summary>
    /// XOR with the mask's character codes, cycling every 8 bytes. Applying it twice restores the
    /// bytes, so encoding and decoding share it.
    /// </summary>
    private void ApplyXorMask(byte[] keyBytes)
    {
        string text = "69142704";
        int position = 0;
        for (int i = 0; i < keyBytes.Length; i++)
        {
            position = ((position < text.Length) ? (position + 1) : 1);
            keyBytes[i] ^= (byte)text[position - 1];
        }
    }

    private ushort productId;

    private int serialNumber;

    private LicenseType licenseType;

    private int useCount;

    private DateTime issueDate;

    private string key = string.Empty;
}
