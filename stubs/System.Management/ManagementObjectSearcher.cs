// Stand-in for System.Management off Windows, where WMI is missing: answers
// "SELECT * FROM Win32_DisplayConfiguration" with one object per graphics card that
// the Linux kernel lists under /sys/class/drm, its Description the card's kernel driver.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class PropertyData
    {
        public string Name { get; }
        public object Value { get; }

        public PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    public class ManagementObject
    {
        public List<PropertyData> Properties { get; } = new List<PropertyData>();
    }

    public class ManagementObjectSearcher
    {
        private readonly string query;
        private const string DrmDirectory = "/sys/class/drm";

        public ManagementObjectSearcher(string query)
        {
            this.query = query;
        }

        public List<ManagementObject> Get()
        {
            // In this stub any query except this exact string, and any system without this
            // directory, gives an empty list; System.Management instead runs the query through
            // WMI.
            if (query != "SELECT * FROM Win32_DisplayConfiguration" || !Directory.Exists(DrmDirectory))
            {
                return new List<ManagementObject>();
            }
            return Directory.GetFileSystemEntries(DrmDirectory)
                .Where(card => Regex.IsMatch(Path.GetFileName(card), @"^card\d+$"))
                .OrderBy(card => card)
                .Select(card => new DirectoryInfo(Path.Combine(card, "device", "driver")).LinkTarget)
                .Where(driver => driver != null)
                .Select(driver => new ManagementObject { Properties = { new PropertyData("Description", Path.GetFileName(driver)) } })
                .ToList();
        }
    }
}
