using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

public sealed class LicenseKey
{
    public ushort ProductId2()
    {
        return this.productId;
    }

    public void ProductId2(ushort value)
    {
        this.productId = value;
    }

    public int SerialNumber2()
    {
        return this.serialNumber;
    }

    public void SerialNumber2(int value)
    {
        this.serialNumber = value;
    }

    public LicenseType LicenseType2()
    {
        return this.licenseType;
    }

    public void LicenseType2(LicenseType value)
    {
        this.licenseType = value;
    }

    public int UseCount2()
    {
        return this.useCount;
    }

    private void UseCount2(int value)
    {
        this.useCount = value;
    }

    public DateTime IssueDate2()
    {
        return this.issueDate;
    }

    public void IssueDate2(DateTime value)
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
        Array.Copy(BitConverter.GetBytes((ushort)(this.ProductId2() | ((this.LicenseType2() == LicenseType.Full) ? 32768 : 0))), 0, keyBytes, 0, 2);
        Array.Copy(BitConverter.GetBytes(this.SerialNumber2()), 0, keyBytes, 4, 4);
        keyBytes[8] = byte.MaxValue;
        byte checksum = 0;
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
        if (keyBytes[8] == 255)
        {
            short header = BitConverter.ToInt16(keyBytes, 0);
            this.ProductId2((ushort)((int)header & 32767));
            this.SerialNumber2(BitConverter.ToInt32(keyBytes, 4));
            this.LicenseType2(((int)header & 32768) != 0 ? LicenseType.Full : LicenseType.Trial);
        }
        else
        {
            this.ProductId2((ushort)keyBytes[8]);
            this.UseCount2((int)keyBytes[0]);
            this.LicenseType2(LicenseType.Expire);
        }
        return true;
    }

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
