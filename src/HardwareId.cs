using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

public sealed class HardwareId
{
    /// <summary>
    /// Empty means not yet computed. An MD5 hex string is never empty, so the WMI queries run at
    /// most once per process.
    /// </summary>
    private static string cachedMachineId = string.Empty;

    public static string GetMachineId()
    {
        if (string.IsNullOrEmpty(HardwareId.cachedMachineId))
        {
            string osId = HardwareId.GetOperatingSystemId();
            string boardId = HardwareId.GetBaseBoardId();
            // The fields, their order and the separators together form the ID; changing any of
            // them gives every machine a new ID.
            HardwareId.cachedMachineId = HardwareId.ComputeMd5Hex(string.Concat(new string[]
            {
                Environment.MachineName,
                "<.>",
                osId,
                "<:>",
                boardId
            }));
        }
        return HardwareId.cachedMachineId;
    }

    public static string ComputeMd5Hex(string value)
    {
        MD5CryptoServiceProvider md5CryptoServiceProvider = new MD5CryptoServiceProvider();
        // ASCII turns every non-ASCII character into '?', so machine names that differ only in
        // such characters hash alike.
        byte[] bytes = new ASCIIEncoding().GetBytes(value);
        return HardwareId.ToHexString(md5CryptoServiceProvider.ComputeHash(bytes));
    }

    /// <summary>
    /// Two uppercase hex digits per byte, with "&lt;--&gt;" after every second byte but not after
    /// the last. For example, bytes 1F A0 3B give "1FA0&lt;--&gt;3B", and a 16-byte MD5 gives 32
    /// digits and 7 separators.
    /// </summary>
    private static string ToHexString(byte[] hash)
    {
        string text = string.Empty;
        for (int i = 0; i < hash.Length; i++)
        {
            byte b = hash[i];
            int low = (int)(b & 15);
            int high = (int)(b >> 4 & 15);
            if (high > 9)
            {
                text += ((char)(high - 10 + 65)).ToString();
            }
            else
            {
                text += high.ToString();
            }
            if (low > 9)
            {
                text += ((char)(low - 10 + 65)).ToString();
            }
            else
            {
                text += low.ToString();
            }
            if (i + 1 != hash.Length && (i + 1) % 2 == 0)
            {
                text += "<-->";
            }
        }
        return text;
    }

    /// <summary>
    /// This returns the first instance whose property converts to text. A null value throws inside
    /// the try and moves on to the next instance; with no usable instance the result is empty.
    /// </summary>
    private static string QueryWmi(string className, string propertyName)
    {
        string result = string.Empty;
        ManagementObjectCollection instances = new ManagementClass(className).GetInstances();
        foreach (ManagementObject managementObject in instances)
        {
            if (result == string.Empty)
            {
                try
                {
                    result = managementObject[propertyName].ToString();
                    break;
                }
                catch
                {
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The values are joined with no separator, so shifting text between adjacent fields yields the
    /// same string.
    /// </summary>
    private static string GetOperatingSystemId()
    {
        return HardwareId.QueryWmi("Win32_OperatingSystem", "Caption") + HardwareId.QueryWmi("Win32_OperatingSystem", "CodeSet") + HardwareId.QueryWmi("Win32_OperatingSystem", "CountryCode") + HardwareId.QueryWmi("Win32_OperatingSystem", "Locale") + HardwareId.QueryWmi("Win32_OperatingSystem", "OSLanguage") + HardwareId.QueryWmi("Win32_OperatingSystem", "SerialNumber");
    }

    private static string GetBaseBoardId()
    {
        return HardwareId.QueryWmi("Win32_BaseBoard", "Manufacturer") + HardwareId.QueryWmi("Win32_BaseBoard", "Caption") + HardwareId.QueryWmi("Win32_BaseBoard", "Product") + HardwareId.QueryWmi("Win32_BaseBoard", "Locale");
    }
}
