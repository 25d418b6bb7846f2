// Stand-in for WMI's System.Management off Windows, compiled into the library there, with only what
// HardwareId calls. It answers Win32_OperatingSystem and Win32_BaseBoard from this machine; a property
// that it does not have throws, as WMI does.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace System.Management
{
	internal sealed class ManagementClass
	{
		private readonly string className;

		public ManagementClass(string className)
		{
			this.className = className;
		}

		public ManagementObjectCollection GetInstances()
		{
			Dictionary<string, object> properties = new Dictionary<string, object>();
			if (className == "Win32_OperatingSystem")
			{
				foreach (string line in ReadLines("/etc/os-release"))
				{
					if (line.StartsWith("PRETTY_NAME="))
					{
						properties["Caption"] = line.Substring(12).Trim('"');
					}
				}
				foreach (string line in ReadLines("/etc/machine-id"))
				{
					properties["SerialNumber"] = line.Trim();
				}
				properties["CodeSet"] = Encoding.Default.CodePage.ToString();
				properties["CountryCode"] = RegionInfo.CurrentRegion.TwoLetterISORegionName;
				properties["Locale"] = CultureInfo.CurrentCulture.LCID.ToString("X4");
				properties["OSLanguage"] = CultureInfo.CurrentCulture.LCID.ToString();
			}
			else if (className == "Win32_BaseBoard")
			{
				foreach (string line in ReadLines("/sys/class/dmi/id/board_vendor"))
				{
					properties["Manufacturer"] = line.Trim();
				}
				foreach (string line in ReadLines("/sys/class/dmi/id/board_name"))
				{
					properties["Product"] = line.Trim();
				}
				properties["Caption"] = "Base Board";
			}
			return new ManagementObjectCollection(new ManagementObject(properties));
		}

		private static string[] ReadLines(string path)
		{
			return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
		}
	}

	internal sealed class ManagementObjectCollection : IEnumerable
	{
		private readonly ManagementObject[] instances;

		public ManagementObjectCollection(params ManagementObject[] instances)
		{
			this.instances = instances;
		}

		public IEnumerator GetEnumerator()
		{
			return instances.GetEnumerator();
		}
	}

	internal sealed class ManagementObject
	{
		private readonly Dictionary<string, object> properties;

		public ManagementObject(Dictionary<string, object> properties)
		{
			this.properties = properties;
		}

		public object this[string propertyName]
		{
			get
			{
				return properties[propertyName];
			}
		}
	}
}
